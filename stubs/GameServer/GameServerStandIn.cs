// Stand-in for the game's PHP server (SaveDataUser.php, HeroComment.php): a local HTTP server keeping user data and comment likes in a JSON file.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class GameServerStandIn
{
    private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private HttpListener _listener;
    private string _dataFile;

    public void Start(int port, string dataFile)
    {
        _dataFile = dataFile;
        _listener = new HttpListener();
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        _listener.Close();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string reply;
            try
            {
                reply = Answer(context.Request);
            }
            catch (Exception e)
            {
                reply = "error at " + e.Message;
            }
            byte[] body = Encoding.UTF8.GetBytes(reply ?? "error at " + context.Request.Url.AbsolutePath);
            context.Response.StatusCode = reply == null ? 404 : 200;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private string Answer(HttpListenerRequest request)
    {
        NameValueCollection form;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            form = HttpUtility.ParseQueryString(reader.ReadToEnd());
        }
        JsonObject data = File.Exists(_dataFile) ? (JsonObject)JsonNode.Parse(File.ReadAllText(_dataFile)) : new JsonObject();
        JsonObject users = Section(data, "users");
        string path = request.Url.AbsolutePath;
        if (path.EndsWith("/SaveDataUser.php") && request.Url.Query.Contains("GetUserData"))
        {
            JsonNode user = users[request.QueryString["userID"] ?? string.Empty];
            return user == null ? "0" : user.ToJsonString(Plain);
        }
        if (path.EndsWith("/SaveDataUser.php") && (form["RegisterNewUser"] != null || form["SetUserData"] != null))
        {
            JsonObject user = new JsonObject();
            foreach (string key in form.AllKeys)
            {
                if (key != "RegisterNewUser" && key != "SetUserData")
                {
                    user[key] = form[key];
                }
            }
            users[form["userID"]] = user;
        }
        else if (path.EndsWith("/HeroComment.php") && form["SendDataComment"] != null)
        {
            Count(Section(data, "likes"), form["idCommentLike"], 1);
            Count(Section(data, "likes"), form["idCommentUnlike"], -1);
            Count(Section(data, "dislikes"), form["idCommentDislike"], 1);
            Count(Section(data, "dislikes"), form["idCommentUndislike"], -1);
        }
        else
        {
            return null;
        }
        File.WriteAllText(_dataFile, data.ToJsonString(Plain));
        return "1";
    }

    private static JsonObject Section(JsonObject data, string name)
    {
        if (data[name] == null)
        {
            data[name] = new JsonObject();
        }
        return (JsonObject)data[name];
    }

    /// <summary>Adds step to the count of every comment id in the posted DataLikeComment JSON.</summary>
    private static void Count(JsonObject counts, string idsJson, int step)
    {
        if (string.IsNullOrEmpty(idsJson))
        {
            return;
        }
        foreach (var field in (JsonObject)JsonNode.Parse(idsJson))
        {
            if (field.Value is JsonArray ids)
            {
                foreach (JsonNode id in ids)
                {
                    string key = id.ToString();
                    counts[key] = (counts[key] == null ? 0 : (int)counts[key]) + step;
                }
            }
        }
    }
}
