// Stands in for the game maker's ad servers that the cross-promotion reads (PanelMoreGame, PanelDownload, LoadIcon):
// a local HTTP server on 127.0.0.1 that answers their lists in the format the game parses, 404 for an icon gone
// (missing.png), and a blank PNG for any other path. The game's addresses stay as they are: point the HTTP proxy
// setting at `url` (HttpClient.DefaultProxy, or http_proxy before the first request) and it answers the requests in
// proxy form (absolute URI in the request line).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class AdServer : IDisposable
{
    //more games (PanelMoreGame): icon*link pairs; the game itself is skipped
    const string moreGames = "http://www.moregames.example/ad/icon/0.png*https://play.google.com/store/apps/details?id=rising.solitaire.dessert.cooking*"
        + "http://www.moregames.example/ad/icon/1.png*https://play.google.com/store/apps/details?id=example.game1*"
        + "http://www.moregames.example/ad/icon/2.png*https://play.google.com/store/apps/details?id=example.game2*"
        + "http://www.moregames.example/ad/icon/3.png*https://play.google.com/store/apps/details?id=example.game3*"
        + "http://www.moregames.example/ad/icon/4.png*https://play.google.com/store/apps/details?id=example.game4*"
        + "http://www.moregames.example/ad/icon/5.png*https://play.google.com/store/apps/details?id=example.game5";
    //big ad (PanelDownload): link*image pairs
    const string bigAd = "https://play.google.com/store/apps/details?id=example.game1*http://ads.example/newgame/1.png*"
        + "https://play.google.com/store/apps/details?id=example.game2*http://ads.example/newgame/2.png";
    //new game icon (LoadIcon): a count, then name*icon*link*id*size for each game; game 2's icon is gone
    const string newGames = "2*Game 1*http://games.example/ad/icon/1.png*https://play.google.com/store/apps/details?id=example.game1*example.game1*1*"
        + "Game 2*http://games.example/ad/icon/missing.png*https://play.google.com/store/apps/details?id=example.game2*example.game2*1*";
    static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

    public readonly string url;//the proxy address, http://127.0.0.1:port/
    TcpListener listener;

    public AdServer()
    {
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        new Thread(Listen) { IsBackground = true }.Start();
    }

    void Listen()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(delegate { Answer(client); });
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    void Answer(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string line = reader.ReadLine();
            if (line == null)
            {
                return;
            }
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            //"GET http://host/path?query HTTP/1.1", or "GET /path?query HTTP/1.1"
            string path = line.Split(' ')[1];
            if (path.StartsWith("http://"))
            {
                path = new Uri(path).AbsolutePath;
            }
            path = path.Split('?')[0];
            byte[] body = path == "/ad/new_more/new_more.php" ? Encoding.UTF8.GetBytes(moreGames)
                : path == "/newgame/bigad.php" ? Encoding.UTF8.GetBytes(bigAd)
                : path == "/ad/get_games_from_cocos2d.php" ? Encoding.UTF8.GetBytes(newGames)
                : path.EndsWith("/missing.png") ? new byte[0] : blankPng;
            string type = body == blankPng ? "image/png" : "text/plain; charset=utf-8";
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (body.Length == 0 ? "404 Not Found" : "200 OK") + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
