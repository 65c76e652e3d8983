// Stand-in for the Unity engine (written for this project): WWW (real HTTP), AndroidJavaClass (reflection).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	// The request runs (blocking, 10 s timeout) when the WWW is constructed, so it is done at once.
	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] body = new byte[0];
		public string url { get; }
		public string error { get; private set; }

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			try
			{
				using var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Target(url));
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{ req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
				using HttpResponseMessage resp = client.Send(req);
				body = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e is OperationCanceledException ? "Request timeout" : e.GetBaseException().Message;
			}
		}

		// Engine.ServerBaseUrl replaces scheme, host and port; path and query stay.
		static string Target(string url)
		{
			if (string.IsNullOrEmpty(Engine.ServerBaseUrl)) return url;
			var u = new Uri(url);
			var b = new Uri(Engine.ServerBaseUrl);
			return new UriBuilder(u) { Scheme = b.Scheme, Host = b.Host, Port = b.Port }.Uri.AbsoluteUri;
		}

		public string text => Encoding.UTF8.GetString(body);
		public Texture2D texture
		{
			get
			{
				if (body.Length == 0) return null;
				var t = new Texture2D(2, 2) { name = url };
				t.LoadImage(body);
				return t;
			}
		}
		public void Dispose() { }
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public class AndroidJavaObject : IDisposable
	{
		public void Dispose() { }
	}

	// CallStatic reaches the public static method of the loaded type with the Java class's full name
	// (the device stand-in); every call is logged as "[device] method(args)". Java has no unsigned types, so a call
	// with an unsigned argument finds no JNI signature and fails with an error.
	public class AndroidJavaClass : AndroidJavaObject
	{
		static bool triedDevice;
		readonly string className;
		readonly Type type;
		public AndroidJavaClass(string className)
		{
			this.className = className;
			type = Find(className);
			if (type == null && !triedDevice)
			{
				triedDevice = true;
				try { Assembly.Load("Device"); } catch { }
				type = Find(className);
			}
		}
		static Type Find(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		public void CallStatic(string methodName, params object[] args) => Call(methodName, args, typeof(void));
		public T CallStatic<T>(string methodName, params object[] args)
		{
			object r = Call(methodName, args, typeof(T));
			if (r is T t) return t;
			if (r != null && r is IConvertible) try { return (T)Convert.ChangeType(r, typeof(T)); } catch { }
			return default;
		}

		object Call(string methodName, object[] args, Type ret)
		{
			args ??= new object[0];
			Engine.Log("[device] " + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
			if (args.Any(a => a is uint || a is ulong || a is ushort)) { Debug.LogError("JNI: no signature for an unsigned argument of " + methodName); return null; }
			MethodInfo m = type?.GetMethods(BindingFlags.Public | BindingFlags.Static)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			// Unity throws an AndroidJavaException when no matching Java method exists. Here a
			// warning is logged and null comes back, which CallStatic<T> turns into default(T).
			if (m == null) { Debug.LogWarning("AndroidJavaClass " + className + " has no static method " + methodName + " with " + args.Length + " arguments"); return null; }
			ParameterInfo[] ps = m.GetParameters();
			object[] conv = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type pt = ps[i].ParameterType;
				conv[i] = args[i] == null || pt.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], pt);
			}
			try { return m.Invoke(null, conv); }
			catch (TargetInvocationException e) { Engine.LogException(e); return null; }
		}
	}
}
