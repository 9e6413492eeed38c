// Stand-in for the tour/account back end and the update-file host: an HTTP server on loopback that answers the API from users, companies, tours and countries held in memory, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class TourServer
{
    static readonly string[] RoleNames = { "MELSABEX_ADMIN", "COMPANY_ADMIN", "USER" };
    static readonly string[] VisibilityNames = { null, "Public", "Selected users", "Invisible" };
    static readonly string[] EditableFields = { "full_name", "email", "gender", "city", "phone_country_code", "phone_number", "company", "position", "get_news" };
    static readonly string[] SearchedFields = { "tour_name", "company", "city", "country", "keywords" };
    static readonly Regex OpenPaths = new Regex("^api/(login|register|password/forgot|email/resend|countries)$");

    class Call
    {
        public HttpListenerRequest Request;
        public Match Path;
        public byte[] Raw;
        public JObject Body;
        public JObject User;
        public string Token;

        public int Id => int.Parse(Path.Groups[1].Value);
        public string Query => Request.QueryString["query"] ?? "";
    }

    class Reply
    {
        public int Status;
        public JToken Json;
        public byte[] File;
    }

    readonly string seedFilePath;
    readonly string assetsRoot;
    readonly List<(string Method, Regex Path, Func<Call, Reply> Handle)> routes = new List<(string, Regex, Func<Call, Reply>)>();
    readonly Dictionary<string, int> tokens = new Dictionary<string, int>();
    readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    JArray countries, companies, users, tours, versions;
    HttpListener listener;

    public string BaseUrl { get; private set; }

    public TourServer(string seedFilePath = null, string assetsRoot = null)
    {
        this.seedFilePath = seedFilePath ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
        this.assetsRoot = assetsRoot ?? FindStreamingAssets(Directory.GetCurrentDirectory()) ?? FindStreamingAssets(AppContext.BaseDirectory) ?? "StreamingAssets";

        Route("POST", "api/login", Login);
        Route("POST", "api/register", c => AddUser(c.Body, "USER", null));
        Route("POST", "api/company-admins", c => Role(c.User) == "USER" ? Error(403, "Forbidden") : AddUser(c.Body, "COMPANY_ADMIN", c.User["_company_id"]));
        Route("PUT", "api/user", c => { Edit(c.User, c.Body); return UserReply(c.User, c.Token); });
        Route("PUT", "api/user/password", UpdatePassword);
        Route("POST", "api/password/forgot", c => FindLogin((string)c.Body["login"]) != null ? Success("A reset link has been sent.") : Error(404, "User not found"));
        Route("POST", "api/email/resend", c => Find("email", (string)c.Body["email"]) != null ? Success("The confirmation mail has been sent.") : Error(404, "User not found"));
        Route("GET", "api/countries", c => List(countries.Children()));
        Route("GET", "api/tours", c => List(VisibleTours(c.User)));
        Route("GET", "api/tours/search", c => List(VisibleTours(c.User).Where(t => SearchedFields.Any(f => Contains(t[f], c.Query)))));
        Route("GET", "api/companies/search", c => List(companies.Where(co => Contains(co["name"], c.Query)).Select(Public)));
        Route("GET", @"api/companies/(\d+)/tours", c => List(VisibleTours(c.User).Where(t => (int)t["companies"][0]["company_id"] == c.Id)));
        Route("GET", @"api/tours/(\d+)", c => OnTour(c, false, t => Ok(new JObject { ["success"] = "true", ["data"] = TourOut(t) })));
        Route("POST", @"api/tours/(\d+)/play", c => OnTour(c, false, Play));
        Route("GET", @"api/tours/token/(\d+)", c => OnTour(c, false, t => Ok(new JObject { ["success"] = "true", ["data"] = new JObject { ["assets_token"] = t["_assets_token"], ["videos_token"] = t["_videos_token"] } })));
        Route("PUT", @"api/companies/(\d+)", c => OnCompany(c, UpdateCompany));
        Route("POST", @"api/companies/(\d+)/images", c => OnCompany(c, (co, data) => UpdateCompanyImages(c, co)));
        Route("PUT", @"api/tours/(\d+)/status", c => OnTour(c, true, t => { t["is_active"] = (int)c.Body["is_active"]; return Success("Status updated."); }));
        Route("PUT", @"api/tours/(\d+)/visibility", c => OnTour(c, true, t => SetVisibility(t, (int)c.Body["visibility"])));
        Route("GET", @"api/tours/(\d+)/users", c => OnTour(c, true, t => List(users.Where(u => HasAccess(t, u)).Select(UserOut))));
        Route("GET", "api/users/search", c => List(users.Where(u => Same(u[c.Query.Contains("@") ? "email" : "username"], c.Query)).Select(UserOut)));
        Route("POST", @"api/tours/(\d+)/users", c => OnTour(c, true, t => SetAccess(t, c.Body, true)));
        Route("POST", @"api/tours/(\d+)/users/remove", c => OnTour(c, true, t => SetAccess(t, c.Body, false)));
        Route("GET", "files/(.+)", c => files.TryGetValue(c.Path.Groups[1].Value, out byte[] data) ? new Reply { Status = 200, File = data } : Error(404, "Not found"));
        Route("GET", @"windows-(desktop|oculus)/version-\1\.json", c => Ok(new JObject { ["Versions"] = versions }));
        Route("GET", "(assets|videos)/([^/]+)/(?:Assetbundles/)?(.+)", Asset);
    }

    public void Start(int port = 0)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        BaseUrl = "http://127.0.0.1:" + port + "/";
        Load();
        listener = new HttpListener();
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener?.Close();
    }

    void Load()
    {
        JObject seed = JObject.Parse(File.ReadAllText(seedFilePath).Replace("{server}/", BaseUrl));
        countries = (JArray)seed["countries"];
        companies = (JArray)seed["companies"];
        users = (JArray)seed["users"];
        tours = (JArray)seed["tours"];
        versions = (JArray)seed["versions"];
        foreach (JProperty file in ((JObject)seed["files"]).Properties())
            files[file.Name] = Convert.FromBase64String((string)file.Value);
        foreach (JToken u in users)
            u["activated"] ??= 1;
        foreach (JToken t in tours)
        {
            t["_assets_token"] = NewToken();
            t["_videos_token"] = NewToken();
        }
    }

    static string FindStreamingAssets(string start)
    {
        for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "StreamingAssets"))) return Path.Combine(d.FullName, "StreamingAssets");
        return null;
    }

    void Route(string method, string path, Func<Call, Reply> handle)
    {
        routes.Add((method, new Regex("^" + path + "$"), handle));
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            Reply reply;
            try
            {
                reply = Handle(context.Request);
            }
            catch (Exception e)
            {
                reply = Error(500, e.Message);
            }
            byte[] body = reply.File ?? Encoding.UTF8.GetBytes(reply.Json.ToString(Formatting.None));
            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.File != null ? "application/octet-stream" : "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }
    }

    Reply Handle(HttpListenerRequest request)
    {
        string path = Uri.UnescapeDataString(request.Url.AbsolutePath.TrimStart('/'));
        foreach ((string method, Regex pattern, Func<Call, Reply> handle) in routes)
        {
            Match match = pattern.Match(path);
            if (method != request.HttpMethod || !match.Success) continue;
            MemoryStream raw = new MemoryStream();
            request.InputStream.CopyTo(raw);
            Call c = new Call { Request = request, Path = match, Raw = raw.ToArray() };
            string text = Encoding.UTF8.GetString(c.Raw).Trim();
            c.Body = text.StartsWith("{") ? JObject.Parse(text) : new JObject();
            if (path.StartsWith("api/") && !OpenPaths.IsMatch(path))
            {
                string auth = request.Headers["Authorization"] ?? "";
                c.Token = auth.StartsWith("Bearer ") ? auth.Substring(7) : null;
                if (c.Token == null || !tokens.TryGetValue(c.Token, out int id)) return Error(401, "Unauthenticated.");
                c.User = (JObject)users.First(u => (int)u["user_id"] == id);
            }
            return handle(c);
        }
        return Error(404, "Not found");
    }

    Reply Login(Call c)
    {
        JObject u = FindLogin((string)c.Body["username"]);
        if (u == null || (string)u["_password"] != (string)c.Body["password"]) return Error(401, "Wrong Username or Password");
        string token = NewToken();
        tokens[token] = (int)u["user_id"];
        return UserReply(u, token);
    }

    Reply AddUser(JObject data, string role, JToken companyId)
    {
        JObject errors = new JObject();
        if (Find("email", (string)data["email"]) != null) errors["email"] = new JArray("The email has already been taken.");
        if (Find("phone_number", (string)data["phone_number"]) != null) errors["phone_number"] = new JArray("The phone number has already been taken.");
        if (errors.HasValues) return new Reply { Status = 422, Json = new JObject { ["success"] = false, ["errors"] = errors } };
        if (Find("username", (string)data["username"]) != null) return Error(409, "username");
        JObject u = new JObject
        {
            ["user_id"] = users.Max(x => (int)x["user_id"]) + 1,
            ["username"] = data["username"],
            ["_password"] = data["password"],
            ["_company_id"] = companyId,
            ["activated"] = 0,
            ["roles"] = new JArray(new JObject { ["id"] = Array.IndexOf(RoleNames, role) + 1, ["name"] = role, ["guard_name"] = "api" }),
            ["created_at"] = Now()
        };
        Edit(u, data);
        users.Add(u);
        return Success("The account has been created. Please confirm your e-mail address.");
    }

    void Edit(JObject u, JObject data)
    {
        foreach (string field in EditableFields)
            if (data[field] != null && data[field].Type != JTokenType.Null) u[field] = data[field];
        if (data["country"] is JObject country && (int?)country["country_id"] > 0) u["_country_id"] = country["country_id"];
        u["updated_at"] = Now();
    }

    Reply UpdatePassword(Call c)
    {
        if ((string)c.Body["old_password"] != (string)c.User["_password"]) return Error(422, "The old password is incorrect.");
        if ((string)c.Body["password"] != (string)c.Body["password_confirmation"]) return Error(422, "The password confirmation does not match.");
        c.User["_password"] = c.Body["password"];
        return Success("The password has been changed.");
    }

    Reply Play(JObject t)
    {
        t["view_number"] = (int)t["view_number"] + 1;
        t["viewed_at"] = Now();
        return Success("Tour played.");
    }

    Reply SetVisibility(JObject t, int visibility)
    {
        t["visibility"] = new JArray(new JObject { ["id"] = visibility, ["name"] = VisibilityNames[visibility] });
        return Success("Visibility updated.");
    }

    Reply SetAccess(JObject t, JObject data, bool grant)
    {
        List<int> access = t["_access"].Values<int>().Where(id => !data["user_ids"].Values<int>().Contains(id)).ToList();
        if (grant) access.AddRange(data["user_ids"].Values<int>());
        t["_access"] = new JArray(access);
        return Success(grant ? "Access granted." : "Access removed.");
    }

    Reply UpdateCompany(JObject co, JObject data)
    {
        foreach (string field in new[] { "name", "about_us", "website" })
            if (data[field] != null && data[field].Type != JTokenType.Null) co[field] = data[field];
        return Ok(new JObject { ["company"] = Public(co), ["token"] = null });
    }

    Reply UpdateCompanyImages(Call c, JObject co)
    {
        string boundary = "--" + c.Request.ContentType.Split("boundary=")[1].Trim('"');
        foreach (string part in Encoding.Latin1.GetString(c.Raw).Split(boundary))
        {
            int headEnd = part.IndexOf("\r\n\r\n");
            string head = headEnd < 0 ? "" : part.Substring(0, headEnd);
            string name = Regex.Match(head, "\\bname=\"([^\"]*)\"").Groups[1].Value;
            if (name != "logo" && name != "background_photo") continue;
            string extension = Path.GetExtension(Regex.Match(head, "filename=\"([^\"]*)\"").Groups[1].Value);
            string file = "uploads/" + files.Count + "-" + name + (extension == "" ? ".png" : extension);
            string data = part.Substring(headEnd + 4);
            files[file] = Encoding.Latin1.GetBytes(data.EndsWith("\r\n") ? data.Substring(0, data.Length - 2) : data);
            co[name == "logo" ? "logoURL" : "background_photo_url"] = BaseUrl + "files/" + file;
        }
        return UpdateCompany(co, new JObject());
    }

    Reply Asset(Call c)
    {
        bool video = c.Path.Groups[1].Value == "videos";
        JToken t = tours.FirstOrDefault(x => (string)x["_folder"] == c.Path.Groups[2].Value);
        string token = video ? c.Request.QueryString["hdnts"] : c.Request.Headers["__token__"];
        if (t == null || token != (string)t[video ? "_videos_token" : "_assets_token"]) return Error(403, "Forbidden");
        string file = Path.Combine(assetsRoot, c.Path.Groups[3].Value);
        return File.Exists(file) ? new Reply { Status = 200, File = File.ReadAllBytes(file) } : Error(404, "Not found");
    }

    Reply OnTour(Call c, bool manage, Func<JObject, Reply> act)
    {
        JObject t = (JObject)tours.FirstOrDefault(x => (int)x["tour_id"] == c.Id);
        if (t == null || !Visible(t, c.User)) return Error(404, "Tour not found");
        if (manage && !Manages(c.User, (int)t["_company_id"])) return Error(403, "Forbidden");
        return act(t);
    }

    Reply OnCompany(Call c, Func<JObject, JObject, Reply> act)
    {
        JObject co = Company(c.Id);
        if (co == null) return Error(404, "Company not found");
        if (!Manages(c.User, c.Id)) return Error(403, "Forbidden");
        return act(co, c.Body);
    }

    IEnumerable<JObject> VisibleTours(JObject u)
    {
        return tours.Where(t => Visible(t, u)).Select(TourOut);
    }

    bool Visible(JToken t, JObject u)
    {
        int visibility = (int)t["visibility"][0]["id"];
        return Manages(u, (int)t["_company_id"]) || (int)t["is_active"] == 1 && (visibility == 1 || visibility == 2 && HasAccess(t, u));
    }

    static bool HasAccess(JToken t, JToken u)
    {
        return t["_access"].Values<int>().Contains((int)u["user_id"]);
    }

    static bool Manages(JObject u, int companyId)
    {
        return Role(u) == "MELSABEX_ADMIN" || Role(u) == "COMPANY_ADMIN" && (int?)u["_company_id"] == companyId;
    }

    static string Role(JToken u)
    {
        return (string)u["roles"][0]["name"];
    }

    JObject Company(int id)
    {
        return (JObject)companies.FirstOrDefault(co => (int)co["company_id"] == id);
    }

    JObject TourOut(JToken t)
    {
        JObject co = Company((int)t["_company_id"]);
        JObject o = Public(t);
        o["company"] = co["name"];
        o["company_logo"] = co["logoURL"];
        o["website"] = co["website"];
        o["assets_url"] = o["assets_dev_url"] = BaseUrl + "assets/" + t["_folder"] + "/";
        o["videos_url"] = BaseUrl + "videos/" + t["_folder"] + "/";
        o["companies"] = new JArray(Public(co));
        return o;
    }

    JObject UserOut(JToken u)
    {
        JObject o = Public(u);
        o["country"] = countries.FirstOrDefault(x => (int)x["country_id"] == ((int?)u["_country_id"] ?? 0)) ?? new JObject { ["country_id"] = 0 };
        o["myCompany"] = u["_company_id"]?.Type == JTokenType.Integer ? Public(Company((int)u["_company_id"])) : null;
        return o;
    }

    Reply UserReply(JToken u, string token)
    {
        return Ok(new JObject { ["user"] = UserOut(u), ["access_token"] = token });
    }

    static JObject Public(JToken x)
    {
        JObject o = (JObject)x.DeepClone();
        foreach (JProperty p in o.Properties().Where(p => p.Name.StartsWith("_")).ToList())
            p.Remove();
        return o;
    }

    JObject FindLogin(string login)
    {
        return Find("username", login) ?? Find("email", login);
    }

    JObject Find(string field, string value)
    {
        return string.IsNullOrEmpty(value) ? null : (JObject)users.FirstOrDefault(u => Same(u[field], value));
    }

    static bool Same(JToken field, string value)
    {
        return string.Equals((string)field, value, StringComparison.OrdinalIgnoreCase);
    }

    static bool Contains(JToken field, string text)
    {
        return ((string)field ?? "").Contains(text, StringComparison.OrdinalIgnoreCase);
    }

    static string NewToken()
    {
        return Guid.NewGuid().ToString("N");
    }

    static string Now()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    static Reply List(IEnumerable<JToken> items)
    {
        return Ok(new JObject { ["success"] = "true", ["data"] = new JArray(items) });
    }

    static Reply Ok(JToken json)
    {
        return new Reply { Status = 200, Json = json };
    }

    static Reply Success(string message)
    {
        return Ok(new JObject { ["success"] = true, ["message"] = message });
    }

    static Reply Error(int status, string message)
    {
        return new Reply { Status = status, Json = new JObject { ["success"] = false, ["errors"] = message } };
    }
}
