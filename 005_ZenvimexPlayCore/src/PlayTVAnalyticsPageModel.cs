/*
 * Turns a navigation request into an analytics page state for the TV app. The path is reduced to
 * its last segment, and a known segment decides how Page, Context and the tab ids are filled; the
 * result then replaces State. The out flags tell the caller whether this navigation counts as a
 * tab event or a settings page event. Each flag is set true only when the new state differs from
 * the previous one.
 */
using System;
using System.Linq;
using Zenvimex.Core;
using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public class PlayTVAnalyticsPageModel : AnalyticsPageModel
    {
        protected override void UpdatePageStateNavigate (AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            pageEvent = false;
            tabEvent = false;
            var path = m.NavRequest.Path;
            // Query parameters are read from the untrimmed path, before the query string is cut
            // off below. Example: "/tv/live?isTab=1" trims to "tv/live?isTab=1", is cut at '?' to
            // "tv/live" and reduces to "live". A '?' at index 0 is not cut.
            var query = path.ParseQueryParameters();
            path = path.Trim ('/');
            var iQuestionMarkPos = path.IndexOf ('?');
            path = path.Substring (0, iQuestionMarkPos > 0 ? iQuestionMarkPos : path.Length);
            if (path == null) path = "";
            var split = path.Split ('/');
            if (split != null && split.Length > 1) {
                path = split.Last ();
            }

            var pageState = PageState.Create (State);            

            switch (path)
            {
                case "home":
                case "live":
                case "anytime":
                case "kids":
                case "search":
                    if(path == "anytime" && !query.ContainsKey("isTab")) {//hack for rails being odd
                        // Returning here leaves State untouched and both flags false.
                        return;
                    }
                    pageState.Page = "Tab";
                    pageState.Context = path.ToTitleCase (' ');
                    pageState.LongContext= "";
                    pageState.TabId = path;
                    pageState.LongTabId = pageState.TabId;
                    if(pageState.TabId == "anytime" && query.ContainsKey("title"))
                        pageState.LongTabId = pageState.TabId + "/" + query["title"];
                    tabEvent = (!pageState.Equals(State));
                    break;
                case "collection":
                    if(!query.ContainsKey("isTab") || !query.ContainsKey("title")) {
                        return;
                    }
                    pageState.Page = "Tab";
                    pageState.Context = "";
                    pageState.LongContext= "";
                    pageState.TabId = query["title"];
                    pageState.LongTabId = pageState.TabId;
                    break;
                case "settings":
                    pageState.Page = "Tab";
                    pageState.Context = path.ToTitleCase (' ');
                    pageState.LongContext= "";
                    pageState.TabId = path;
                    if (split.Length > 1) {
                        pageState.LongTabId = String.Join ("/", split.Reverse());
                    } else {
                        pageState.LongTabId = pageState.TabId;
                    }
                    tabEvent = (!pageState.Equals(State));
                    break;
            }

            // This runs when the state's tab id is "settings" but the segment names a sub-page.
            // For example, "audio_setup" gives Page "Settings" and LongTabId
            // "settings/audio_setup".
            if (pageState.TabId == "settings" && path != "settings") {
                pageState.Page = "Settings";
                pageState.Context = path.ToTitleCase ('_');
                pageState.LongContext= "";
                pageState.LongTabId = String.Format ("{0}/{1}", pageState.TabId, path);
                pageEvent = (!pageState.Equals(State));                    
            }
            State = pageState;
        }
    }
}
