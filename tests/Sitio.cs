using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Sistema_Asistencia;
using Sistema_Asistencia.Datos;
using Xunit;

// Las pruebas comparten la base de datos y el sitio en marcha: una a la vez.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Un navegador mínimo: abre páginas del sitio en marcha (start.sh) y las envía de vuelta con sus campos ocultos.
public class Sitio
{
    public static readonly string Raiz = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
    private readonly HttpClient cliente = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/")
    };

    public string Html { get; private set; }
    public string Pagina { get; private set; }

    public string Alerta => Regex.Match(Html, @"alert\('([^']*)'\)").Groups[1].Value;
    public string Etiqueta => WebUtility.HtmlDecode(Regex.Match(Html, "<span id=\"Label1\">([^<]*)</span>").Groups[1].Value);

    public string Abrir(string pagina)
    {
        return Leer(cliente.GetAsync(pagina).Result);
    }

    // Envía la página abierta (o la abre antes) con sus campos ocultos y los campos dados (nombre, valor, ...).
    public string Enviar(string pagina, params string[] campos)
    {
        if (Pagina != pagina)
        {
            Abrir(pagina);
        }
        var datos = Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        for (int i = 0; i < campos.Length; i += 2)
        {
            datos[campos[i]] = campos[i + 1];
        }
        return Leer(cliente.PostAsync(pagina, new FormUrlEncodedContent(datos)).Result);
    }

    private string Leer(HttpResponseMessage respuesta)
    {
        Html = respuesta.Content.ReadAsStringAsync().Result;
        Pagina = respuesta.RequestMessage.RequestUri.AbsolutePath.TrimStart('/');
        Assert.True(respuesta.IsSuccessStatusCode, Html);
        return Html;
    }

    // Las filas de datos de una tabla de la página, cada una con el texto de sus celdas.
    public List<string[]> Filas(string tabla)
    {
        var html = Regex.Match(Html, "<table[^>]*id=\"" + tabla + "\".*?</table>", RegexOptions.Singleline).Value;
        return Regex.Matches(html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1)
            .Select(f => Regex.Matches(f.Value, "<td>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(c => WebUtility.HtmlDecode(c.Groups[1].Value)).ToArray()).ToList();
    }

    public static Sitio Entrar(string usuario, string password)
    {
        var sitio = new Sitio();
        sitio.Enviar("Login.aspx", "TextBox1", usuario, "TextBox2", password, "Button1", "Ingresar");
        return sitio;
    }

    // El texto del último correo enviado a esa dirección, como lo dejó smtp-sink en correo/.
    public static string Correo(string para)
    {
        for (int i = 0; i < 40; i++, Thread.Sleep(250))
        {
            var archivo = Directory.GetFiles(Path.Combine(Raiz, "correo")).OrderByDescending(File.GetLastWriteTimeUtc)
                .FirstOrDefault(f => File.ReadAllText(f).Contains("To: " + para));
            if (archivo != null)
            {
                var texto = File.ReadAllText(archivo);
                return Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Split(texto.Substring(texto.IndexOf("To: ")), "\r?\n\r?\n")[1]));
            }
        }
        throw new TimeoutException("Sin correo para " + para);
    }

    public static string Unico()
    {
        return Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    // Un docente nuevo con usuario y contraseña u, y email u@localhost.
    public static Docentes NuevoDocente(string u)
    {
        new DocentesModel(new ControlAsistenciaEntities()).CrearDocente("Doc" + u, "Ap" + u, u, u + "@localhost", u, u);
        return new DocentesModel(new ControlAsistenciaEntities()).ObtenerPorUsuarioPassword(u, u);
    }
}
