// Stand-in for the promo server: listens on this machine at the port given on the command line.
// The game reaches it as its proxy (http_proxy=http://127.0.0.1:PORT), so the request line holds the
// game's own address. An image request gets the blank placeholder promo.png kept beside this file;
// any other request gets the list: "<image url>,<store url>".
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class PromoServer
{
    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("promo server on port " + args[0]);
        while (true)
        {
            using var client = listener.AcceptTcpClient();
            try { Answer(client.GetStream()); }
            catch (IOException) { } // the client hung up
        }
    }

    private static void Answer(NetworkStream stream)
    {
        var reader = new StreamReader(stream);
        var url = (reader.ReadLine() ?? "").Split(' ').Skip(1).FirstOrDefault() ?? "";
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
        var image = url.EndsWith(".png");
        var body = image ? File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "promo.png"))
            : Encoding.UTF8.GetBytes("http://promo.example/promo.png,https://store.example/promo-game");
        var head = $"HTTP/1.1 200 OK\r\nContent-Type: {(image ? "image/png" : "text/plain")}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        stream.Write(body);
    }
}
