// Replacement for the game's time server (/utility/timestamp.php): a small HTTP server on 127.0.0.1 that answers
// every GET with the current Unix time in seconds, as text. Start() returns the address to put in the scripts' url.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class TimeServer {
	static TcpListener listener;

	public static string Start() {
		if (listener == null) {
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Task.Run(Serve);
		}
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/utility/timestamp.php";
	}

	static async Task Serve() {
		while (true) {
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Answer(client));
		}
	}

	static void Answer(TcpClient client) {
		using (client)
		using (NetworkStream stream = client.GetStream()) {
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string body = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
			byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
			stream.Write(answer, 0, answer.Length);
		}
	}
}
