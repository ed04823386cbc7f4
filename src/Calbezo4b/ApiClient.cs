using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using Melvemex;
using Util;

namespace Calbezo4b
{
	/// <summary>
	/// Posts the values set on it as one JSON object and reads the reply's JSON object. It blocks
	/// until the reply arrives, so callers run it on worker threads.
	/// </summary>
	public class ApiClient
	{
		private static readonly HttpClient _Http = new HttpClient();

		private Dictionary<string, object> _Values = new Dictionary<string, object>();

		private ApiClient(){}

		public static ApiClient Factory(){ return new ApiClient(); }

		public void Set(string key, object value){ _Values[key] = value; }

		/// <summary>
		/// Returns null on any failure: no connection, an HTTP error status, or a reply that is not
		/// a JSON object. Each failure is logged.
		/// </summary>
		public Dictionary<string, object> RequestByPost(string url)
		{
			try{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
				request.Content = new StringContent(MiniJson.Serialize(_Values), Encoding.UTF8, "application/json");
				using(HttpResponseMessage response = _Http.Send(request))
				{
					if(!response.IsSuccessStatusCode)
					{
						Log.Singleton().Error = "ApiClient.RequestByPost(): " + url + " " + (int)response.StatusCode;
						return null;
					}
					string text;
					using(StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
					{
						text = reader.ReadToEnd();
					}
					Dictionary<string, object> reply = MiniJson.Deserialize(text) as Dictionary<string, object>;
					if(reply == null)
					{
						Log.Singleton().Error = "ApiClient.RequestByPost(): " + url + " not a JSON object";
					}
					return reply;
				}
			}catch(Exception exception){
				Log.Singleton().Error = "ApiClient.RequestByPost(): " + url + " " + exception.Message;
			}
			return null;
		}
	}
}
