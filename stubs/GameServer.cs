// Stand-in for the game server: not the project's code. Serves the game config file over HTTP on this
// machine, at <prefix>game_config, until stopped.
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class GameServer
{
    /// <summary>prefix: "http://localhost:PORT/".</summary>
    public static HttpListener Start(string prefix, string configPath)
    {
        var _listener = new HttpListener();
        _listener.Prefixes.Add(prefix);
        _listener.Start();
        byte[] _body = Encoding.UTF8.GetBytes(File.ReadAllText(configPath));
        Task.Run(() =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext _context;
                try { _context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (System.ObjectDisposedException) { return; }
                bool _found = _context.Request.Url.AbsolutePath == "/game_config";
                _context.Response.StatusCode = _found ? 200 : 404;
                if (_found) _context.Response.OutputStream.Write(_body, 0, _body.Length);
                _context.Response.Close();
            }
        });
        return _listener;
    }
}
