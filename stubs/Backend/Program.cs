// Stands in for the app's REST server: the host, the route plumbing, JSON and error bodies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SOLTALIX.App.Core.Models.Enums;

namespace SOLTALIX.Backend
{
    public static class Program
    {
        /// <summary>
        /// Arguments: --port N (default 5003; 0 takes a free port, printed on the first line), --data FILE (default data.json beside the program),
        /// --state FILE (optional: read at start when present, written after every change).
        /// </summary>
        public static void Main(string[] args)
        {
            string Arg(string name, string fallback)
            {
                var i = Array.FindIndex(args, a => string.Equals(a, "--" + name, StringComparison.OrdinalIgnoreCase));
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
            }

            var port = int.Parse(Arg("port", "5003"), CultureInfo.InvariantCulture);
            var store = Store.Load(Arg("data", Path.Combine(AppContext.BaseDirectory, "data.json")), Arg("state", null));

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            app.UsePathBase("/api");

            var api = new Api(app, store);
            AuthRoutes.Map(api);
            RelatieRoutes.Map(api);
            FactuurRoutes.Map(api);
            OfferteRoutes.Map(api);
            BoekhoudRoutes.Map(api);
            BestandRoutes.Map(api);
            UrenRoutes.Map(api);
            PickerRoutes.Map(api);

            app.Start();
            Console.WriteLine($"Backend listening on {app.Urls.First()}/api/");
            app.WaitForShutdown();
        }
    }

    /// <summary>Maps routes; every handler runs under one lock on the store, and each change is saved.</summary>
    public sealed class Api
    {
        private static readonly HashSet<string> ReadingPosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "filter", "overzicht", "debiteuren", "crediteuren", "balans", "calculatetotals", "calculateprijsexcl", "calculateprijsincl"
        };

        private readonly WebApplication _app;

        public Api(WebApplication app, Store store)
        {
            _app = app;
            Store = store;
        }

        public Store Store { get; }

        public void Get(string path, Func<Call, object> handler, PermissionKey? key = null, bool anonymous = false) => Map("GET", path, handler, key, anonymous);

        public void Post(string path, Func<Call, object> handler, PermissionKey? key = null, bool anonymous = false) => Map("POST", path, handler, key, anonymous);

        public void Put(string path, Func<Call, object> handler, PermissionKey? key = null) => Map("PUT", path, handler, key, false);

        public void Delete(string path, Func<Call, object> handler, PermissionKey? key = null) => Map("DELETE", path, handler, key, false);

        private void Map(string verb, string path, Func<Call, object> handler, PermissionKey? key, bool anonymous)
        {
            var last = path.TrimEnd('/').Split('/').Last();
            var action = verb switch
            {
                "GET" => "View",
                "PUT" => "Update",
                "DELETE" => "Delete",
                _ => ReadingPosts.Contains(last) ? "View" : "Create"
            };
            _app.MapMethods("/" + path, new[] { verb }, async context =>
            {
                string body;
                using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
                {
                    body = await reader.ReadToEndAsync();
                }

                int status = 200;
                object result;
                lock (Store)
                {
                    var call = new Call(context, Store, body);
                    string before = null;
                    try
                    {
                        if (!anonymous)
                        {
                            call.Authenticate();
                            if (key.HasValue)
                            {
                                call.Need(key.Value, action);
                            }

                            before = verb == "GET" ? null : JsonConvert.SerializeObject(call.Adm, Json.Lenient);
                        }

                        result = handler(call);
                        result = result is FileBody or TextBody ? result : new JsonBody(Json.Write(result));
                    }
                    catch (Exception e)
                    {
                        // A failed change leaves the administratie as it was.
                        if (before != null)
                        {
                            Store.Administraties[Store.Administraties.IndexOf(call.Adm)] = Json.Read<AdministratieData>(before);
                        }

                        if (e is ApiError error)
                        {
                            status = error.Status;
                            result = new JsonBody(Json.Write(error.Body));
                        }
                        else
                        {
                            Console.Error.WriteLine($"{verb} {context.Request.Path}: {e}");
                            status = 500;
                            result = new JsonBody(Json.Write(new ErrorBody { ErrorType = "Generic", Message = "Er is een fout opgetreden op de server.", ExtendedMessage = e.Message }));
                        }
                    }

                    if (verb != "GET")
                    {
                        Store.Save();
                    }
                }

                await Write(context.Response, status, result);
            });
        }

        private static async Task Write(HttpResponse response, int status, object result)
        {
            response.StatusCode = status;
            switch (result)
            {
                case FileBody file:
                    response.ContentType = file.ContentType;
                    await response.Body.WriteAsync(file.Bytes);
                    break;
                case JsonBody json:
                    response.ContentType = "application/json; charset=utf-8";
                    await response.WriteAsync(json.Text);
                    break;
                case TextBody text:
                    response.ContentType = "text/plain";
                    await response.WriteAsync(text.Text);
                    break;
            }
        }
    }

    /// <summary>One request: its route values, query, body, user and administratie.</summary>
    public sealed class Call
    {
        private readonly string _body;

        public Call(HttpContext http, Store store, string body)
        {
            Http = http;
            Store = store;
            _body = body;
        }

        public HttpContext Http { get; }

        public Store Store { get; }

        public UserRow User { get; set; }

        public AdministratieData Adm { get; set; }

        public string Token { get; set; }

        public T Body<T>() where T : new()
        {
            if (string.IsNullOrWhiteSpace(_body))
            {
                return new T();
            }

            try
            {
                return Json.Read<T>(_body) ?? new T();
            }
            catch (JsonException e)
            {
                throw ApiError.Bad("Validation", null, "De gegevens konden niet worden gelezen: " + e.Message);
            }
        }

        public string Route(string name) => Uri.UnescapeDataString(Http.Request.RouteValues[name]?.ToString() ?? string.Empty);

        public int Id(string name = "id") => int.TryParse(Route(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ? id : throw ApiError.NotFound();

        public string Query(string name) => Http.Request.Query.TryGetValue(name, out var value) ? value.ToString() : null;

        public void Authenticate() => Auth.Authenticate(this);

        public void Need(PermissionKey key, string action)
        {
            var permissie = User.Permissies?.FirstOrDefault(p => p.PermissionKey == key);
            var allowed = permissie != null && action switch
            {
                "Create" => permissie.Create,
                "Update" => permissie.Update,
                "Delete" => permissie.Delete,
                _ => permissie.View
            };
            if (!allowed)
            {
                throw new ApiError(403, "MissingPermission", null, "Je hebt geen rechten voor deze actie.");
            }
        }
    }

    public sealed class FileBody
    {
        public FileBody(byte[] bytes, string contentType)
        {
            Bytes = bytes;
            ContentType = contentType;
        }

        public byte[] Bytes { get; }

        public string ContentType { get; }
    }

    public class TextBody
    {
        public TextBody(string text) => Text = text;

        public string Text { get; }
    }

    /// <summary>An answer already written as JSON (inside the store's lock, so no row changes while it is written).</summary>
    public sealed class JsonBody : TextBody
    {
        public JsonBody(string json) : base(json)
        {
        }
    }

    /// <summary>A non-success answer with the error body the app's clients parse.</summary>
    public sealed class ApiError : Exception
    {
        public ApiError(int status, string errorType, string propertyName, string message, object lockoutMinutes = null) : base(message)
        {
            Status = status;
            Body = new ErrorBody { Message = message, ErrorType = errorType, PropertyName = propertyName, LockoutMinutes = lockoutMinutes };
        }

        public int Status { get; }

        public ErrorBody Body { get; }

        public static ApiError Bad(string errorType, string propertyName, string message) => new ApiError(400, errorType, propertyName, message);

        public static ApiError NotFound(string message = "Het gevraagde item bestaat niet.") => new ApiError(404, "NotFound", null, message);

        public static ApiError Unauthorized(string message = "Je sessie is verlopen, log opnieuw in.") => new ApiError(401, "InvalidCredentials", null, message);
    }

    public sealed class ErrorBody
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("errorType")]
        public string ErrorType { get; set; }

        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }

        [JsonProperty("extendedMessage")]
        public string ExtendedMessage { get; set; }

        [JsonProperty("lockoutMinutes")]
        public object LockoutMinutes { get; set; }
    }

    /// <summary>Newtonsoft with the DTOs' own names, camelCase for the rest, ints for enums, UTC dates.</summary>
    public static class Json
    {
        public static readonly JsonSerializerSettings Settings = Create(new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() });

        /// <summary>Reading leaves out the DTOs' Required checks: the app may omit any value.</summary>
        public static readonly JsonSerializerSettings Lenient = Create(new LenientResolver { NamingStrategy = new CamelCaseNamingStrategy() });

        private static JsonSerializerSettings Create(IContractResolver resolver) => new JsonSerializerSettings
        {
            ContractResolver = resolver,
            NullValueHandling = NullValueHandling.Ignore,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead
        };

        public static string Write(object value) => JsonConvert.SerializeObject(value, Settings);

        public static T Read<T>(string json) => JsonConvert.DeserializeObject<T>(json, Lenient);

        /// <summary>A deep copy, so stored rows never share objects with requests or answers.</summary>
        public static T Copy<T>(object value) => value == null ? default : Read<T>(JsonConvert.SerializeObject(value, Lenient));

        private sealed class LenientResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Required = Required.Default;
                return property;
            }
        }
    }
}
