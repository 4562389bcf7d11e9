// Part of the stand-in headend (see Program.cs): how requests are read and answers written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Headend
{
    /// <summary>
    /// Reads the fields of a request (query, form or JSON body) and writes XML, JSON and zip
    /// answers. Every answer's text has {base} replaced with the server's address as the client
    /// used it (http://127.0.0.1:port) and {hostport} with its host and port.
    /// </summary>
    public static class Wire
    {
        /// <summary>
        /// The query parameters, then the form or JSON body fields over them. Keys ignore case.
        /// </summary>
        public static async Task<Dictionary<string, string>> ReadFieldsAsync(HttpRequest request)
        {
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in request.Query)
            {
                fields[pair.Key] = pair.Value.ToString();
            }

            if (request.HasFormContentType)
            {
                var form = await request.ReadFormAsync();
                foreach (var pair in form)
                {
                    fields[pair.Key] = pair.Value.ToString();
                }
            }
            else if (request.ContentLength != 0 && request.ContentType != null && request.ContentType.Contains("json"))
            {
                using (var reader = new StreamReader(request.Body))
                {
                    var text = await reader.ReadToEndAsync();
                    try
                    {
                        var body = JsonNode.Parse(text) as JsonObject;
                        if (body != null)
                        {
                            foreach (var pair in body)
                            {
                                fields[pair.Key] = pair.Value == null ? "" : (pair.Value.GetValueKind() == JsonValueKind.String ? pair.Value.GetValue<string>() : pair.Value.ToJsonString());
                            }
                        }
                    }
                    catch (JsonException)
                    {
                    }
                }
            }

            return fields;
        }

        /// <summary>
        /// The value of an attribute, or "" when it is missing.
        /// </summary>
        public static string Attr(this XElement element, string name)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? "" : attribute.Value;
        }

        public static string Get(this Dictionary<string, string> fields, string key)
        {
            string value;
            return fields.TryGetValue(key, out value) ? value ?? "" : "";
        }

        /// <summary>
        /// The login token of a request. The parental requests URL-encode it once more before
        /// form-encoding it, so an encoded token is decoded here.
        /// </summary>
        public static string LoginToken(this Dictionary<string, string> fields)
        {
            var token = fields.Get("loginToken");
            return token.Contains('%') ? WebUtility.UrlDecode(token) : token;
        }

        public static string Fill(string text, HttpRequest request)
        {
            return text.Replace("{base}", request.Scheme + "://" + request.Host).Replace("{hostport}", request.Host.ToString());
        }

        public static IResult Xml(HttpRequest request, XElement root, int status = 200)
        {
            var text = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + root.ToString();
            return Results.Text(Fill(text, request), "application/xml", Encoding.UTF8, status);
        }

        public static IResult Json(HttpRequest request, JsonNode node, int status = 200)
        {
            var text = node.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            return Results.Text(Fill(text, request), "application/json", Encoding.UTF8, status);
        }

        /// <summary>
        /// A zip archive of text files, each filled like any other answer.
        /// </summary>
        public static IResult Zip(HttpRequest request, IEnumerable<KeyValuePair<string, string>> files)
        {
            var stream = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var file in files)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(file.Key).Open(), new UTF8Encoding(false)))
                    {
                        writer.Write(Fill(file.Value, request));
                    }
                }
            }

            return Results.Bytes(stream.ToArray(), "application/zip");
        }

        /// <summary>
        /// The error answer of the XML API: the root carries status="failed", errorCode and
        /// errorMessage (read from the root by UserCatalogDataResponse and PlaybackConfigResponse)
        /// and holds an error element with the same code and message. It goes out as 200 OK,
        /// since the app reads no body of a failed status (ReadToXDocumentAsync); only the calls
        /// the app judges by their status (feedback, prompt actions) fail with another.
        /// </summary>
        public static XElement ErrorElement(string root, string code, string message)
        {
            return new XElement(root,
                new XAttribute("status", "failed"),
                new XAttribute("errorCode", code),
                new XAttribute("errorMessage", message),
                new XElement("error", new XAttribute("errorCode", code), new XAttribute("errorMessage", message)));
        }

        public static IResult Error(HttpRequest request, string root, string code, string message, int status = 200)
        {
            Console.WriteLine("  -> " + code + " " + message);
            return Xml(request, ErrorElement(root, code, message), status);
        }

        public static IResult JsonError(HttpRequest request, string code, string message, int status)
        {
            Console.WriteLine("  -> " + code + " " + message);
            return Json(request, new JsonObject { ["errorCode"] = code, ["errorMessage"] = message }, status);
        }

        /// <summary>
        /// A missing, unknown or expired login token.
        /// </summary>
        public static IResult TokenError(HttpRequest request, string root, int status = 200)
        {
            return Error(request, root, "AS4024", "The login token is missing, invalid or expired.", status);
        }

        public static string Iso(DateTime utc)
        {
            return utc.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        public static int ToInt(string text, int defaultValue)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// A 1x1 grey PNG, the picture behind every image URL the headend hands out.
        /// </summary>
        public static readonly byte[] PlaceholderPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNoaGgAAAMEAYFL09IQAAAAAElFTkSuQmCC");
    }
}
