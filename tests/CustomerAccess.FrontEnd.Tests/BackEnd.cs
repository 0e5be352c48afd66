/*
 * Hosts the web API inside the test process. Start registers its routes on an HttpConfiguration
 * and wraps it in an invoker. It then listens on the configured address and starts a loop that
 * hands each incoming request to its own task. That task relays the request through the invoker
 * and copies the status, content type and body back to the listener's response.
 */
extern alias WebApi;

using WebApi::CustomerAccess.WebApi;
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace CustomerAccess.FrontEnd.Tests
{
    /// <summary>
    /// The back end, with its own route and formatter registration, served over HTTP at the front end's
    /// serviceBaseAddress from this process, so it works on the database that TestDatabase points at.
    /// </summary>
    public static class BackEnd
    {
        private static readonly HttpListener listener = new HttpListener();
        private static HttpMessageInvoker invoker;

        public static void Start()
        {
            // Start runs from every FrontEndTests constructor, so the first call sets up the
            // listener and the invoker, and later calls return here.
            if (listener.IsListening)
                return;
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            invoker = new HttpMessageInvoker(new HttpServer(config));
            listener.Prefixes.Add(ConfigurationManager.AppSettings["serviceBaseAddress"]);
            listener.Start();
            Task.Run(Serve);
        }

        private static async Task Serve()
        {
            while (true)
            {
                // Each request is answered on its own task, which is not awaited, so the loop goes
                // straight back to accepting the next request.
                var context = await listener.GetContextAsync();
                var answering = Task.Run(() => Answer(context));
            }
        }

        private static async Task Answer(HttpListenerContext context)
        {
            // RawUrl keeps the path and query exactly as sent. The listener's Url supplies the
            // scheme, host and port.
            var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), new Uri(context.Request.Url, context.Request.RawUrl));
            if (context.Request.HasEntityBody)
            {
                request.Content = new StreamContent(context.Request.InputStream);
                request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(context.Request.ContentType);
            }
            try
            {
                using (var response = await invoker.SendAsync(request, CancellationToken.None))
                {
                    // The whole body is buffered first, so the status and content type are set
                    // before any byte goes to the output stream.
                    var body = response.Content == null ? new byte[0] : await response.Content.ReadAsByteArrayAsync();
                    context.Response.StatusCode = (int)response.StatusCode;
                    context.Response.ContentType = response.Content?.Headers.ContentType?.ToString();
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception e)
            {
                // As IIS would answer a failure while writing the answer.
                context.Response.StatusCode = 500;
                var body = Encoding.UTF8.GetBytes(e.ToString());
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            // Closing the response in both branches is what finishes the exchange for the waiting
            // client.
            context.Response.Close();
        }
    }
}
