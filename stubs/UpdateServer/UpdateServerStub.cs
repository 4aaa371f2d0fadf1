// Stand-in for the update server, which is not part of this repository. It serves the two endpoints
// the installer calls, from a folder with one subfolder per app named by SaSAppService.GetDisplayName:
//   GET  api/Update/GetTotalZipSizeForAppDownloadAsync?app=N  the length of that app's zip, as JSON
//   POST api/Update/DownloadAppAsync?app=N                    the zip itself
// Each request zips the subfolder afresh; an app with no folder, or outside SaSAppE, answers 404.
// Start: dotnet run --project stubs/UpdateServer -- <folder> [url, default http://127.0.0.1:5000/]
using System.IO.Compression;
using System.Net;
using System.Text;
using Schule_als_Staat.Core.Services;

namespace UpdateServer;

public static class UpdateServerStub
{
    public static void Main(string[] args)
    {
        var listener = Start(args[0], args.Length > 1 ? args[1] : "http://127.0.0.1:5000/");
        Console.WriteLine($"Update server stand-in on {listener.Prefixes.Single()}, serving {Path.GetFullPath(args[0])}");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string folder, string url)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                _ = Task.Run(() => Answer(context, folder));
            }
        });
        return listener;
    }

    private static void Answer(HttpListenerContext context, string folder)
    {
        using var response = context.Response;
        var request = context.Request;
        var zip = Zip(folder, request.QueryString["app"]);
        byte[] body;
        if (zip != null && request.HttpMethod == "GET" && request.Url!.AbsolutePath == "/api/Update/GetTotalZipSizeForAppDownloadAsync")
        {
            response.ContentType = "application/json";
            body = Encoding.UTF8.GetBytes(zip.Length.ToString());
        }
        else if (zip != null && request.HttpMethod == "POST" && request.Url!.AbsolutePath == "/api/Update/DownloadAppAsync")
        {
            response.ContentType = "application/zip";
            body = zip;
        }
        else
        {
            response.StatusCode = 404;
            return;
        }
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body);
    }

    private static byte[]? Zip(string folder, string? app)
    {
        if (!int.TryParse(app, out var number) || !Enum.IsDefined((SaSAppE)number))
            return null;
        var directory = Path.Combine(folder, SaSAppService.GetDisplayName((SaSAppE)number));
        if (!Directory.Exists(directory))
            return null;
        using var stream = new MemoryStream();
        ZipFile.CreateFromDirectory(directory, stream);
        return stream.ToArray();
    }
}
