using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using YukkuriMovieMaker.Plugin.TextCompletion.OpenAI.API.Chat;
using YukkuriMovieMaker.ViewModels;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class ToolTests
{
    // A small chat-completions server on loopback: answers each POST with the given status and body,
    // and keeps the request it received.
    sealed class LoopbackChatServer : IDisposable
    {
        readonly HttpListener listener = new();
        public string Url { get; }
        public JObject? LastRequest { get; private set; }
        public string? LastAuthorization { get; private set; }

        public LoopbackChatServer(int status, string body)
        {
            var port = FreePort();
            Url = $"http://127.0.0.1:{port}/v1/chat/completions";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    LastRequest = JObject.Parse(await reader.ReadToEndAsync());
                LastAuthorization = ctx.Request.Headers["Authorization"];
                var bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                await ctx.Response.OutputStream.WriteAsync(bytes);
                ctx.Response.Close();
            });
        }

        static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose() => listener.Close();
    }

    [Fact]
    public async Task OpenAIChat_SendsRequestToSettingUrl_AndReadsReply()
    {
        using var server = new LoopbackChatServer(200, """{"choices":[{"message":{"role":"assistant","content":"こんにちは"}}]}""");
        var api = new OpenAIChatAPI(server.Url, "test-key");

        var reply = await api.ProcessAsync("system", "hello", null, OpenAIChatModels.GPT_4o_Mini, 0.5, 1.0, null, 0, 0);

        Assert.Equal("こんにちは", reply);
        Assert.Equal("Bearer test-key", server.LastAuthorization);
        Assert.Equal("gpt-4o-mini", server.LastRequest!["model"]!.Value<string>());
        Assert.Equal("hello", server.LastRequest["messages"]![1]!["content"]!.Value<string>());
        Assert.False(server.LastRequest["stream"]!.Value<bool>());
    }

    [Fact]
    public async Task OpenAIChat_ErrorReply_ThrowsServiceMessage()
    {
        using var server = new LoopbackChatServer(401, """{"error":{"message":"Incorrect API key"}}""");
        var api = new OpenAIChatAPI(server.Url, "bad");

        var ex = await Assert.ThrowsAsync<InvalidOperationException>(
            () => api.ProcessAsync("s", "t", null, OpenAIChatModels.GPT_4o_Mini, 1, 1, null, 0, 0));
        Assert.Equal("Incorrect API key", ex.Message);
    }
}
