using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading;

namespace TorleTia.Tests
{
	/// <summary>
	/// A user's browser on the site that the test command started: keeps its cookies, follows
	/// redirects and posts a Web Forms page back with the values its form holds.
	/// </summary>
	public class Browser
	{
		public static readonly string Root = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8081";
		private readonly HttpClient client;
		public string Url;
		public string Html;

		public Browser()
		{
			HttpClientHandler handler = new HttpClientHandler();
			handler.CookieContainer = new CookieContainer();
			client = new HttpClient(handler);
			client.Timeout = TimeSpan.FromSeconds(120);
			// A browser's agent, for which the pages render their client-side validators.
			client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
		}

		public string Get(string path)
		{
			string referrer = Url;
			return Send(() =>
			{
				// Sent from the page the browser is on, as a followed link is.
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, Root + path);
				if (referrer != null) request.Headers.Referrer = new Uri(referrer);
				return request;
			});
		}

		/// <summary>
		/// Posts the current page's form back with its fields, the given ones set over them.
		/// </summary>
		public string Post(IDictionary<string, string> fields, string eventTarget = null, string fileField = null, string fileName = null, byte[] file = null)
		{
			Dictionary<string, string> form = FormFields(Html);
			form["__EVENTTARGET"] = eventTarget ?? "";
			form["__EVENTARGUMENT"] = "";
			foreach (KeyValuePair<string, string> field in fields ?? new Dictionary<string, string>())
			{
				if (field.Value == null) form.Remove(field.Key); else form[field.Key] = field.Value;
			}
			string url = Url;
			return Send(() =>
			{
				MultipartFormDataContent content = new MultipartFormDataContent();
				foreach (KeyValuePair<string, string> field in form)
				{
					content.Add(new StringContent(field.Value), field.Key);
				}
				if (fileField != null)
				{
					content.Add(FilePart(fileName, file), fileField, fileName);
				}
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
				// Sent from the page it posts back, as a browser does.
				request.Headers.Referrer = new Uri(url);
				request.Content = content;
				return request;
			});
		}

		/// <summary>
		/// A file as a browser sends it, typed by its extension (the pages read its ContentType).
		/// </summary>
		private static HttpContent FilePart(string fileName, byte[] file)
		{
			ByteArrayContent part = new ByteArrayContent(file);
			part.Headers.ContentType = new MediaTypeHeaderValue(System.Web.MimeMapping.GetMimeMapping(fileName));
			return part;
		}

		/// <summary>
		/// Signs in on the login page.
		/// </summary>
		public string SignIn(string userName, string password)
		{
			Get("/Users/Login.aspx");
			return Post(new Dictionary<string, string> { { "UserName", userName }, { "Password", password }, { "Submit", "登录" } });
		}

		/// <summary>
		/// A new user with the given permissions, signed in.
		/// </summary>
		public static Browser SignedIn(params int[] permissions)
		{
			Browser browser = new Browser();
			browser.SignIn(Db.NewUser(permissions), "secret");
			return browser;
		}

		/// <summary>
		/// A small picture, as a user uploads one.
		/// </summary>
		public static byte[] Png()
		{
			using (Bitmap bitmap = new Bitmap(2, 2))
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, ImageFormat.Png);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// The postback target of the link button or grid command whose text is given, in the first
		/// table row that also holds rowText (anywhere on the page without it).
		/// </summary>
		public string Target(string linkText, string rowText = null)
		{
			string link = @"href=""javascript:(?:__doPostBack|WebForm_DoPostback)\((?:&#39;|'|&quot;)([^&'""]+)[^>]*>" + Regex.Escape(linkText) + "</a>";
			foreach (Match row in Regex.Matches(Html, rowText == null ? ".+" : @"<tr[^>]*>(?:(?!</tr>).)*</tr>", RegexOptions.Singleline))
			{
				Match m = Regex.Match(row.Value, link);
				if (m.Success && (rowText == null || row.Value.Contains(rowText))) return m.Groups[1].Value;
			}
			throw new Exception("no link " + linkText + " in a row with " + rowText + " on " + Url);
		}

		public string Click(string linkText, IDictionary<string, string> fields = null)
		{
			return Post(fields, Target(linkText));
		}

		public string ClickInRow(string rowText, string linkText, IDictionary<string, string> fields = null)
		{
			return Post(fields, Target(linkText, rowText));
		}

		/// <summary>
		/// The name of the form field whose id ends with the given id (controls inside grids and user controls).
		/// </summary>
		public string Field(string id)
		{
			Match m = Regex.Match(Html, @"name=""([^""]*[$:]" + Regex.Escape(id) + @")""");
			if (!m.Success) throw new Exception("no field " + id + " on " + Url);
			return m.Groups[1].Value;
		}

		private static Dictionary<string, string> FormFields(string html)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match input in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
			{
				string type = Attr(input.Value, "type") ?? "text";
				string name = Attr(input.Value, "name");
				if (name == null || type == "submit" || type == "image" || type == "button" || type == "file") continue;
				if ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked")) continue;
				form[name] = WebUtility.HtmlDecode(Attr(input.Value, "value") ?? (type == "checkbox" ? "on" : ""));
			}
			foreach (Match select in Regex.Matches(html, @"<select\b[^>]*name=""([^""]+)""[^>]*>(.*?)</select>", RegexOptions.Singleline))
			{
				Match option = Regex.Match(select.Groups[2].Value, @"<option[^>]*selected[^>]*value=""([^""]*)""|<option[^>]*value=""([^""]*)""[^>]*selected");
				if (!option.Success) option = Regex.Match(select.Groups[2].Value, @"<option[^>]*value=""([^""]*)""");
				if (option.Success) form[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value + option.Groups[2].Value);
			}
			foreach (Match area in Regex.Matches(html, @"<textarea\b[^>]*name=""([^""]+)""[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
			{
				form[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
			}
			return form;
		}

		private static string Attr(string tag, string name)
		{
			Match m = Regex.Match(tag, @"\s" + name + @"=""([^""]*)""", RegexOptions.IgnoreCase);
			return m.Success ? m.Groups[1].Value : null;
		}

		/// <summary>
		/// Sends the request, waiting for a site that is still starting (the first request compiles the pages).
		/// </summary>
		private string Send(Func<HttpRequestMessage> request)
		{
			for (int tries = 0; ; tries++)
			{
				try
				{
					HttpResponseMessage response = client.SendAsync(request()).Result;
					if ((int)response.StatusCode == 502 && tries < 60) { Thread.Sleep(2000); continue; }
					Url = response.RequestMessage.RequestUri.ToString();
					Html = response.Content.ReadAsStringAsync().Result;
					return Html;
				}
				catch (AggregateException) when (tries < 60)
				{
					Thread.Sleep(2000);
				}
			}
		}
	}
}
