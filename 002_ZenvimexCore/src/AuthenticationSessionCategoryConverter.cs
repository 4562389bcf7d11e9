/*
 * Registers two authentication-session properties with the inherited converter, and Convert merges
 * the base output with the target session's NotificationTags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using Phoenix.Core.Authentication;

namespace Zenvimex.Core
{
	public class AuthenticationSessionCategoryConverter : PhxPushPropertyConverterBase<IZenvimexAuthenticationSession>
	{
		public const string TAG = "authsesscc";

		public AuthenticationSessionCategoryConverter()
		{
			_propertyConverter.RegisterProperty ("accountType", 
				auth => ((IZenvimexAuthenticationProvider)auth.Provider).Identifier.ToStorageText ());

			// A null, empty or whitespace AccountID is reported as the literal "NOVALUE".
			_propertyConverter.RegisterProperty ("accountId",
				auth => string.IsNullOrWhiteSpace (auth.AccountID) ? "NOVALUE" : auth.AccountID);
		}

		public override IEnumerable<string> Convert ()
		{
			// Union drops duplicates, so a tag equal to a converted property string appears only
			// once.
			return base.Convert ().Union (_target.NotificationTags);
		}
	}
}
