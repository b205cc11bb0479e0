// Stand-in for the PritaTia backend (which cannot be had): starts the loopback server that
// answers the client's message envelope and REST calls. Run: dotnet run --project stubs/Server
// [--urls http://127.0.0.1:5080]. Tests host it in-process through ServerProgram.Build.
using Microsoft.AspNetCore.Builder;

namespace StandInServer;

public static class ServerProgram
{
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>
    /// Builds the app with its data read from the Data folder beside the assembly. The address
    /// comes from --urls (or the Urls setting, http://127.0.0.1:5080 by default).
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory
        });

        var data = ServerData.Load(Path.Combine(AppContext.BaseDirectory, "Data"));
        builder.Services.AddSingleton(data);

        var app = builder.Build();
        app.MapGet("/", () => Results.Text("PritaTia stand-in server"));
        MessageEndpoint.Map(app, data);
        RestEndpoints.Map(app, data);
        return app;
    }
}
