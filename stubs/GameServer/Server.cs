// Stands in for the game's server: serves the content folder's files by URL path, zips a story
// folder ".../script/N/" on request as ".../script/N.bytes", and answers the game's CGIs under any
// site prefix; the play check's answer takes the keys of the chapter folder's play_check.json.
// Listens on 127.0.0.1 only and prints one line per request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace GameServer
{
	public class Server
	{
		private const string CGI_DIR = "cgi-bin/";

		private HttpListener _Listener = new HttpListener();
		private string _ContentDir;

		public Server(int port, string contentDir)
		{
			_ContentDir = Path.GetFullPath(contentDir);
			_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			_Listener.Start();
			new Thread(Listen){ IsBackground = true }.Start();
		}

		public void Stop()
		{
			_Listener.Close();
		}

		private void Listen()
		{
			while(_Listener.IsListening)
			{
				HttpListenerContext context;
				try{
					context = _Listener.GetContext();
				}catch(Exception){
					return;	// stopped
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		private void Serve(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
			string note = "";
			int status = 200;
			byte[] reply;
			try{
				if(path.EndsWith(".cgi"))
				{
					string body;
					using(StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
					{
						body = reader.ReadToEnd();
					}
					reply = AnswerCgi(path, body, ref note, ref status);
				}
				else
				{
					reply = ReadContent(path);
					if(reply == null){ status = 404; reply = new byte[0]; }
				}
			}catch(Exception exception){
				status = 500;
				note = exception.Message;
				reply = new byte[0];
			}

			Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status + " " + reply.Length + " bytes" + note);
			try{
				context.Response.StatusCode = status;
				context.Response.ContentLength64 = reply.Length;
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}catch(Exception){
				// the client has gone
			}
		}

		/// <summary>
		/// The file at the path under the content folder, or the zip of the story folder that a
		/// ".../script/N.bytes" path names; null when there is neither.
		/// </summary>
		private byte[] ReadContent(string path)
		{
			string file = Path.GetFullPath(Path.Combine(_ContentDir, path.TrimStart('/')));
			if(!file.StartsWith(_ContentDir + Path.DirectorySeparatorChar)){ return null; }
			if(File.Exists(file)){ return File.ReadAllBytes(file); }

			string folder = Path.ChangeExtension(file, null);
			if(Path.GetExtension(file) == ".bytes" && Path.GetFileName(Path.GetDirectoryName(folder)) == "script" && File.Exists(Path.Combine(folder, "script.json")))
			{
				return Zip(folder);
			}
			return null;
		}

		private static byte[] Zip(string folder)
		{
			string[] files = Directory.GetFiles(folder);
			Array.Sort(files, StringComparer.Ordinal);
			using(MemoryStream memory = new MemoryStream())
			{
				using(ZipOutputStream zip = new ZipOutputStream(memory))
				{
					foreach(string file in files)
					{
						zip.PutNextEntry(new ZipEntry(Path.GetFileName(file)));
						byte[] bytes = File.ReadAllBytes(file);
						zip.Write(bytes, 0, bytes.Length);
						zip.CloseEntry();
					}
				}
				return memory.ToArray();
			}
		}

		private byte[] AnswerCgi(string path, string body, ref string note, ref int status)
		{
			// The site's content lies under the part of the path before "cgi-bin/", e.g. "/astra/".
			int at = path.IndexOf("/" + CGI_DIR);
			string site = at >= 0 ? path.Substring(0, at + 1) : path.Substring(0, path.LastIndexOf('/') + 1);
			string cgi = Path.GetFileName(path);
			string answer;
			using(JsonDocument posted = JsonDocument.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body))
			{
				JsonElement root = posted.RootElement;
				string type = GetString(root, "gstory_type_id");
				string scenario = GetString(root, "scenario_id");
				string next = NextScenario(site, type, scenario);
				switch(cgi)
				{
				case "appli_user_play_check.cgi":
					note = " type=" + type + " scenario=" + scenario + " choice_answer=" + GetRaw(root, "choice_answer");
					answer = next != null
						? "{\"next_gstory_type_id\":" + JsonSerializer.Serialize(type) + ",\"next_scenario_id\":" + JsonSerializer.Serialize(next) + "}"
						: "{\"clear_flag\":\"1\"}";
					answer = WithPlayCheckFile(answer, Path.Combine(ScriptDir(site, type ?? ""), scenario ?? "", "play_check.json"));
					break;
				case "appli_get_follow_scenario.cgi":
					answer = next != null ? "{\"following_next_scenario_id\":{\"1\":" + JsonSerializer.Serialize(next) + "}}" : "{}";
					break;
				case "appli_errorreport_handler.cgi":
					note = " report=" + body;
					answer = "{}";
					break;
				default:
					status = 404;
					answer = "{}";
					break;
				}
			}
			note += " => " + answer;
			return Encoding.UTF8.GetBytes(answer);
		}

		/// <summary>
		/// "N+1" when scenario N + 1 of the type exists under the site, as a story folder or a
		/// ".bytes" file; otherwise null.
		/// </summary>
		private string NextScenario(string site, string type, string id)
		{
			int number;
			if(string.IsNullOrEmpty(type) || !int.TryParse(id, out number)){ return null; }
			string next = (number + 1).ToString();
			string script = ScriptDir(site, type);
			if(File.Exists(Path.Combine(script, next, "script.json")) || File.Exists(Path.Combine(script, next + ".bytes")))
			{
				return next;
			}
			return null;
		}

		// The folder of the site's chapters of a story type.
		private string ScriptDir(string site, string type)
		{
			return Path.Combine(_ContentDir, site.TrimStart('/'), "dl/gstory", type, "script");
		}

		/// <summary>
		/// The answer with the keys of the chapter's play_check.json, when there is one, set over
		/// its own.
		/// </summary>
		private static string WithPlayCheckFile(string answer, string file)
		{
			if(!File.Exists(file)){ return answer; }
			JsonObject merged = JsonNode.Parse(answer).AsObject();
			foreach(var pair in JsonNode.Parse(File.ReadAllText(file)).AsObject())
			{
				merged[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
			}
			return merged.ToJsonString();
		}

		private static string GetString(JsonElement root, string key)
		{
			JsonElement value;
			if(root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(key, out value)){ return null; }
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		private static string GetRaw(JsonElement root, string key)
		{
			JsonElement value;
			if(root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(key, out value)){ return "-"; }
			return value.GetRawText();
		}
	}
}
