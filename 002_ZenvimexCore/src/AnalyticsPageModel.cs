/*
 * Keeps a running analytics page state (tab, page and context) and updates it from each message.
 * UpdatePageState routes on the event id to one handler. Each handler starts from
 * PageState.Create(State), edits the result and assigns it back to State. The two out flags tell
 * the caller whether the change counts as a tab event or a page event. Event ids that match no
 * branch leave State alone and report both flags false.
 */
using System;
using System.IO;
using Newtonsoft.Json;

using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Tracks the current analytics page state (tab, page and context) from the analytics messages.
    /// </summary>
    public class AnalyticsPageModel
    {
        /// <summary>
        /// This is the state before any message arrives; every handler that finishes replaces it
        /// with a new instance.
        /// </summary>
        public PageState State = new PageState ("home","Tab","home","Home","");

        public virtual void UpdatePageState (AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            // Both flags start false, so an event id that matches no branch reports no event.
            tabEvent = pageEvent = false;
            if (m.EventId == "PlayerOpen"
                || m.EventId == "PlayerPlay"
                || m.EventId == "PlayerBuffering"
                || m.EventId == "BitrateChange"
                || m.EventId == "PlayerClose"
                || m.EventId == "PlayerError"
                || m.EventId == "PlayerLicenseAquired"
                || m.EventId == "PlayerProgress"
                || m.EventId == "SetTopRecord"
                || m.EventId == "SetTopSelect"
                || m.EventId == "PlayerViewedPercent"
                || m.EventId == "PlayerViewComplete") {
                // Player and set-top events move Page to "Media" but never raise either flag.
                UpdatePageStateMedia (m, out tabEvent, out pageEvent);
            } else if (m.EventId == "Search") {
                UpdatePageStateSearch (m, out tabEvent, out pageEvent);
            } else if (m.EventId == "CatchupContentLoad") {
                UpdatePageStateCatchup (m, out tabEvent, out pageEvent);
            } else if (m.EventId == "MetadataBoxLaunch") {
                UpdatePageStateMetadataBox (m, out tabEvent, out pageEvent);
            } else if (m.EventId == "LoadLink") {
                UpdatePageStateNavigate (m, out tabEvent, out pageEvent);
            }

        }

        protected virtual void UpdatePageStateMedia (AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            tabEvent = false;
            pageEvent = false;
            var currState = PageState.Create (State);
            currState.Page = "Media";
            if (m.Asset != null)
            {
                // For a non-movie such as title "Show", season 2, episode 5, episode title
                // "Pilot", the context becomes "Show:S2:EP5:Pilot". A movie keeps just the title,
                // and with no asset the previous Context is kept.
                var context = m.Asset.Title;
                if (m.Asset.ContentType != ContentItemType.MOVIE)
                {
                    context += ":S" + m.Asset.SeasonNumber;
                    context += ":EP" + m.Asset.EpisodeNumber;
                    context += ":" + m.Asset.EpisodeTitle;
                }
                currState.Context = context;
            }
            State = currState;
        }
        protected virtual void UpdatePageStateSearch (AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            // A search always reports a page event, even when it repeats the current state.
            pageEvent = true;
            tabEvent = false;
            var currState = PageState.Create (State);
            currState.Page = StringUtilities.ToTitleCase (State.TabId);
            currState.Context = "Search";
            currState.LongContext = "search";
            State = currState;
        }

        protected virtual void UpdatePageStateCatchup (AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            pageEvent = tabEvent = false;
            var currState = PageState.Create (State);
            currState.Page = "Menu";
            // With no title, only Page changes and pageEvent stays false.
            if (m.CategoryTreeNode.Title != null)
            {
                currState.Context = StringUtilities.ToTitleCase(m.CategoryTreeNode.Title);
                // After this step LongContext always ends equal to the new Context.
                if (State.LongContext != currState.Context) {
                    currState.LongContext = currState.Context;
                }
                // A page event fires only when the new state differs from the previous one under
                // PageState.Equals, so reloading the same category does not fire it again.
                pageEvent = !currState.Equals(State);
            }
            State = currState;
        }

        protected virtual void UpdatePageStateMetadataBox (AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            pageEvent = tabEvent = false;
            var currState = PageState.Create (State);
            currState.Page = "View Details";
            if (m.Asset != null)
            {
                var context = m.Asset.Title;
                if (m.Asset.ContentType != ContentItemType.MOVIE)
                {
                    // Unlike the media context, this leaves out the episode title, giving
                    // "Show:S2:EP5".
                    context += ":S" + m.Asset.SeasonNumber;
                    context += ":EP" + m.Asset.EpisodeNumber;
                }
                currState.Context = context;
                pageEvent = !currState.Equals(State);
            }
            State = currState;
        }
        protected virtual void UpdatePageStateNavigate (AnalyticsMessage m, out bool tabEvent, out bool pageEvent)
        {
            pageEvent = false;
            tabEvent = false;
            // Query parameters are read from the full path before it is cut. For example,
            // "/collection?isTab=true&title=Drama" is trimmed, '?' is found at 10, and the path
            // becomes "collection". If '?' sits at index 0, the whole string is kept.
            var path = m.NavRequest.Path;
            var queryParams = path.ParseQueryParameters ();
            path = path.Trim ('/');
            var i = path.IndexOf ('?');
            path = path.Substring (0, i > 0 ? i : path.Length);
            var currState = PageState.Create (State);
            switch (path)
            {
            case "collection":
                if (!queryParams.ContainsKey ("isTab") || !queryParams.ContainsKey ("title")) {
                    // This returns before State is assigned, so a collection link without both
                    // isTab and title leaves the state unchanged.
                    return;
                }
                currState.Page = "Tab";
                currState.Context = "";
                currState.LongContext = "";
                currState.TabId = queryParams ["title"];
                currState.LongTabId = currState.TabId;
                break;
            case "home":
            case "live":
            case "anytime":
            case "kids":
            case "settings":
                if (path == "anytime" && !queryParams.ContainsKey ("isTab")) {
                    // An anytime link without isTab is ignored in the same way; the other tab
                    // names need no query.
                    return;
                }
                currState.Page = "Tab";
                currState.Context = StringUtilities.ToTitleCase (path);
                currState.LongContext = "";
                currState.TabId = path;
                // LongTabId stores the new tab; for anytime with a title it is replaced by
                // e.g. "anytime/Movies".
                currState.LongTabId = currState.TabId;
                if (currState.TabId == "anytime" && queryParams.ContainsKey ("title")) {
                    currState.LongTabId = currState.TabId + "/" + queryParams ["title"];
                }
                tabEvent = true;
                break;
            default:
                break;
            }
            // This runs after the switch for any path while the tab is "settings", including
            // unmatched paths. A sub-page such as "parental_controls" becomes Page "Settings" with
            // LongContext "parental controls". Paths containing "_flow" or "pin" are skipped.
            if (currState.TabId == "settings" && StringUtilities.ToTitleCase (path) != "Settings" 
                && !path.Contains ("_flow") && !path.Contains ("pin"))
            {
                
                currState.Page = "Settings";
                currState.Context = StringUtilities.ToTitleCase (path,'_');
                currState.LongContext = path.Replace ('_', ' ');
                pageEvent = !currState.Equals (State);
            }
            // This applies on any tab and overrides the settings block above, with the fixed
            // context "Faq".
            if (path == "faq_main") {
                currState.Page = "Settings";
                currState.Context = "Faq";
                currState.LongContext = currState.Context;
                pageEvent = !currState.Equals (State);
            }
            // Paths that reach the default case still reassign State, and the flags stay false
            // unless a settings rule matched.
            State = currState;
        }
    }
}
