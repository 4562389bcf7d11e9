/*
 * Converts authentication provider values to and from the text kept in the accountType attribute
 * of the stored login data. The two switches are inverse for the three known providers; for
 * example PRESTO becomes "presto" and "presto" becomes PRESTO.
 */
using Zenvimex.API.Authentication;
using Phoenix.Core;
using System;
using System.Linq;

namespace Zenvimex.Core
{
    public static class ZenvimexLoginUtils
    {
        ///<summary>
        ///Convert a Zenvimex Presto compatible authentication provider to storage text.
        ///</summary>
        public static string ToStorageText(this AuthenticationProviderID accountProvider)
        {
            // Providers without a case, UNKNOWN included, are stored as "unknownProvider", which
            // GetAuthenticationProviderID turns back into UNKNOWN.
            var text = "unknownProvider";

            switch (accountProvider)
            {
                case AuthenticationProviderID.ZENVIMEX_GO_PLAY:
                    text = "zenvimex";
                    break;
                case AuthenticationProviderID.PRESTO:
                    text = "presto";
                    break;
                case AuthenticationProviderID.ELTERA_TBOX:
                    text = "eltera-tbox";
                    break;
            }

            return text;
        }

        ///<summary>
        ///Convert from storage text to a Zenvimex Presto compatible authentication provider.
        ///</summary>
        public static AuthenticationProviderID GetAuthenticationProviderID(string storageText)
        {
            // Matching is exact and case-sensitive. Null, empty or any other text falls through to
            // UNKNOWN.
            switch (storageText)
            {
                case "zenvimex":
                    return AuthenticationProviderID.ZENVIMEX_GO_PLAY;
                case "presto":
                    return AuthenticationProviderID.PRESTO;
                case "eltera-tbox":
                    return AuthenticationProviderID.ELTERA_TBOX;
            }

            return AuthenticationProviderID.UNKNOWN;
        }
    }
}
