/*
 * Holds a page's tab and context identifiers, copies them into new instances, builds short and
 * long page ids from them, and compares two states field by field.
 */
using System;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class PageState
	{
		public string Page { get; set;}
		public string TabId { get; set;}
		public string LongTabId { get; set;}
		public string Context { get; set;}
		public string LongContext { get; set;}

		/// <summary>
		/// Every argument defaults to an empty string, so a parameterless instance has no null
		/// fields.
		/// </summary>
		public PageState(string tabId="", string page="", string longTabId="", string context="", string longContext="") {
			TabId = tabId;
			Page = page;
			LongTabId = longTabId;
			Context = context;
			LongContext = longContext;
		}

		/// <summary>
		/// Copies all five strings into a new instance; state must not be null.
		/// </summary>
		public static PageState Create(PageState state){
			PageState output = new PageState ();
			output.Page = state.Page;
			output.TabId = state.TabId;
			output.LongTabId = state.LongTabId;
			output.Context = state.Context;
			output.LongContext = state.LongContext;
			return output;
		}

		public string CurrentTabId () {
			return TabId;
		}

		public string ShortPageId() {
			// For Page "home" and Context "a" this returns "home:a"; a null part concatenates as
			// an empty string.
			return Page + ":" + Context;
		}

		/// <summary>
		/// A null LongContext is treated as empty, and the result is lowercased with trailing
		/// slashes removed.
		/// </summary>
		public string LongPageID() {
			// See build spec for tab id format
			return PathExtensions.UrlCombine ("tab:" + LongTabId, new string[]{ LongContext ?? ""}).ToLower().TrimEnd(new char[]{'/'});
		}

		public override bool Equals(object obj)
		{
			bool output = false;
			PageState current = this;
			var state = obj as PageState;
			// A null obj, or one that is not a PageState, yields false.
			if (current != null && state != null) {
				output = current.Page == state.Page && 
					current.TabId == state.TabId && 
					current.LongTabId == state.LongTabId && 
					current.Context == state.Context && 
					current.LongContext == state.LongContext;
			}
			return output;
		}
	}
}
