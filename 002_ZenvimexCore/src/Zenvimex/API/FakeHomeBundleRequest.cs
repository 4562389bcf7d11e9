/*
 * Stands in for a real data request and fetches nothing. Every builder and option method ignores
 * its arguments and returns the same instance, so call chains written for a real request still
 * compile and run but configure nothing. GetAsync always completes with an OK response whose body
 * is a fixed minimal XML string. The readable properties therefore never change: GetParams and
 * PostParams are the empty dictionaries made in the constructor, Url is null, PostEncoding keeps
 * the enum's default, and Headers stays null.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Phoenix.Core;

using System.Net.Http;
using System.Net;

namespace Zenvimex.API
{
	public class FakeHomeBundleRequest : IDataRequest
	{
		public FakeHomeBundleRequest()
		{
			getParams = new Dictionary<string, string>();
			postParams = new Dictionary<string, string>();
		}

		private Dictionary< string, string > getParams { get; set; }
		private Dictionary< string, string > postParams{ get; set; }
		
		private HttpContentType postEncoding{ get; set; }
		private string url { get; set; }
		
		/// <summary>
		/// The url argument is discarded, so the Url property still reads null afterwards.
		/// </summary>
		public IDataRequest WithUrl(string url)
		{
			return this;
		}
		
		public IDataRequest WithQueryParameter(string key, string value)
		{
			return this;
		}
		
		public IDictionary<string, string> Headers { get; private set;}
		
		public IDataRequest WithHeaders( IDictionary< string, string > headers )
		{
			return this;
		}
		
		public IDataRequest WithQueryParameters( IDictionary< string, string > queryParams )
		{
			return this;
		}

		public IDataRequest WithContent( HttpContentType type, IDictionary< string, string > postParams )
		{
			return this;
		}

		public IDataRequest WithContent( HttpContentType type, string bodyString )
		{
			return this;
		}
		
		public IDataRequest CacheResponse( bool enabled )
		{
			return this;
		}
		
		public IDataRequest InvalidateCache()
		{
			return this;
		}
		
		/// <summary>
		/// logLevel is ignored, and a new response object is built on every call, so disposing one
		/// response does not affect later calls.
		/// </summary>
		public async Task< HttpResponseMessage > GetAsync(LogLevel logLevel = LogLevel.Normal)
		{
			return await Task.FromResult( new HttpResponseMessage(System.Net.HttpStatusCode.OK){ Content = new StringContent("<fake></fake>") });
		}
		
		public IDataRequest ConfigureOfflineCache()
		{
			return this;
		}
		
		public IDataRequest WithNumberOfRetries(int retries)
		{
			return this;
		}
		
		public IDataRequest PreventConnectionCheck()
		{
			return this;
		}
		
		public IDataRequest UseManaged()
		{
			return this;
		}

		public IDictionary< string, string > GetParams 
		{
			get{ return getParams; }
		}

		public IDictionary< string, string > PostParams
		{
			get{ return postParams; }
		}
		
		public string Url 
		{
			get { return url; }
		}
		
		public HttpContentType PostEncoding
		{
			get { return postEncoding; }
		}
	}
}
