using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LORNEREX.Mobile.Net;
using LORNEREX.Mobile.Net.Http;
using Xunit;

namespace Acier.Tests.LORNEREXMobileNet
{
	public sealed class HttpClientTests : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// Binding a TcpListener to port 0 gets a port from the OS. It is stopped again so that
		/// HttpListener can take the same port.
		/// </summary>
		private readonly Uri endpoint = new Uri("http://127.0.0.1:" + FreePort() + "/");

		public HttpClientTests()
		{
			listener.Prefixes.Add(endpoint.ToString());
			listener.Start();
			Task.Run(Serve);
		}

		public void Dispose()
		{
			listener.Close();
		}

		// Answers "echo <body>"; the path /fail answers 500.
		private async Task Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				// Close in Dispose makes GetContextAsync throw, and that ends the loop.
				try { context = await listener.GetContextAsync(); } catch { return; }
				byte[] reply = Encoding.UTF8.GetBytes("echo " + new StreamReader(context.Request.InputStream).ReadToEnd());
				context.Response.StatusCode = context.Request.Url.AbsolutePath == "/fail" ? 500 : 200;
				context.Response.ContentLength64 = reply.Length;
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
		}

		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Posts as the game does and pumps the dispatcher on this thread until the callback has run there.
		private static HttpResult Post(Uri resource, IPayload request, IPayload response)
		{
			var dispatcher = new AsyncCallbackDispatcher();
			var client = new HttpClient(null, dispatcher);
			HttpResult result = null;
			Exception error = null;
			int callbackThread = -1;
			client.BeginCreateRequest(resource, null, request, response, asyncResult =>
			{
				try { result = client.EndRequest(asyncResult); } catch (Exception e) { error = e; }
				callbackThread = Environment.CurrentManagedThreadId;
			}, null, null);
			// At most 2000 rounds with a 5 ms sleep each, so about 10 s plus dispatch time. If the
			// callback never ran, callbackThread is still -1 and the next assertion fails.
			for (int i = 0; i < 2000 && callbackThread == -1; i++)
			{
				dispatcher.Dispatch();
				Thread.Sleep(5);
			}
			// The callback must run on the thread that calls Dispatch, not on a network thread.
			Assert.Equal(Environment.CurrentManagedThreadId, callbackThread);
			// The error is rethrown on the test thread so that Assert.Throws in the caller can see
			// it.
			if (error != null)
				throw error;
			return result;
		}

		[Fact]
		public void PostReturnsBodyAndStatusToCallback()
		{
			var result = Post(new Uri(endpoint, "echo"), new StringPayload<string>("hello"), new StringPayload<string>());
			Assert.Equal(HttpStatusCode.OK, result.StatusCode);
			Assert.Equal("echo hello", ((StringPayload<string>)result.Payload).Content);

			var content = new MemoryStream();
			result = Post(new Uri(endpoint, "echo"), new StreamPayload(new MemoryStream(Encoding.UTF8.GetBytes("ping")), true), new StreamPayload(content, false));
			Assert.True(result.Succeeded);
			Assert.Equal("echo ping", Encoding.UTF8.GetString(content.ToArray()));
		}

		[Fact]
		public void FailuresReachCallerAsErrors()
		{
			// A second free port has nothing listening on it, so the connection is refused.
			var refused = Assert.Throws<MobileNetException>(() => Post(new Uri("http://127.0.0.1:" + FreePort() + "/"), new StringPayload<string>("x"), new StringPayload<string>()));
			Assert.True(refused.PotentialConnectionIssue);

			var result = Post(new Uri(endpoint, "fail"), new StringPayload<string>("x"), new StringPayload<string>());
			Assert.Equal(HttpStatusCode.InternalServerError, result.StatusCode);
			Assert.False(result.Succeeded);
			// A 500 gives no payload even though the server sent a body.
			Assert.Null(result.Payload);
		}
	}
}
