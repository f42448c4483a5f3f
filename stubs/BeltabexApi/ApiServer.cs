// Stand-in for the club's server: the routes the app calls, answered from the in-memory data.
using System.Globalization;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace BeltabexApi;

public static class Program
{
	public static void Main(string[] args) =>
		ApiServer.Start(args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("ASPNETCORE_URLS") ?? "http://localhost:80").WaitForShutdown();
}

public static class ApiServer
{
	static object Err(string msg) => new { status = "error", msg };
	static readonly object Ok = new { status = "success" };
	static string T(string? s) => s?.Trim() ?? "";

	static bool Dates(string? from, string? to, out DateTime start, out DateTime end)
	{
		end = default;
		const string f = "yyyy-MM-ddTHH:mm:ss";
		return DateTime.TryParseExact(T(from), f, CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
			&& DateTime.TryParseExact(T(to), f, CultureInfo.InvariantCulture, DateTimeStyles.None, out end);
	}

	// change: a test's own edit of the seeded data before the server answers.
	public static WebApplication Start(string url = "http://localhost:80", Action<Data>? change = null)
	{
		var builder = WebApplication.CreateBuilder();
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		var app = builder.Build();
		foreach (var u in url.Split(';', StringSplitOptions.RemoveEmptyEntries)) app.Urls.Add(u);
		var data = Data.Load();
		change?.Invoke(data);
		Map(app, data);
		app.StartAsync().GetAwaiter().GetResult();
		return app;
	}

	static void Map(WebApplication app, Data d)
	{
		// Token routes: an unknown token gets the error object; customerid defaults to the token's member.
		IResult Auth(string? token, Func<Cust, object> f) =>
			d.Do(() => d.Tokens.TryGetValue(T(token), out var me) ? f(me) : Err("Sessione non valida: effettua di nuovo l'accesso"));
		string Who(string? id, Cust me) => T(id) is "" ? me.Id : T(id);

		// The credentials come as a form in the request body, not in the address.
		app.MapPost("/api/user/login", async (HttpRequest r) =>
		{
			var form = r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty;
			string? apiKey = form["apiKey"], username = form["username"], password = form["password"];
			return d.Do(() =>
			{
				if (T(apiKey) != d.ApiKey) return Err("Chiave applicazione non valida");
				var c = d.Customers.FirstOrDefault(c => c.Username.Equals(T(username), StringComparison.OrdinalIgnoreCase) && c.Password == password);
				if (c == null) return Err("Nome utente o password errati");
				var token = Guid.NewGuid().ToString("N");
				d.Tokens[token] = c;
				return new { status = "loggedin", token, customer = new[] { d.Cus(r, c) } };
			});
		});

		app.MapGet("/api/activity/ecomm_get_free_booking", (string? token, string? branchid) =>
			Auth(token, me => d.Clubs.FirstOrDefault(c => c.Id == T(branchid))?.Classes ?? []));

		app.MapGet("/api/classes/ecomm_available_appointments", (HttpRequest r, string? token, string? branchid, string? activityid, string? customerid, string? startdate, string? enddate) =>
			Auth(token, me =>
			{
				if (!Dates(startdate, enddate, out var from, out var to)) return Err("Intervallo di date non valido");
				var cid = Who(customerid, me);
				var friends = d.FriendIds(cid).ToHashSet();
				return d.Appointments.Where(a => a.Branch == T(branchid) && a.Activity == T(activityid) && a.Start >= from && a.Start <= to).OrderBy(a => a.Start)
					.Select(a => new
					{
						appointment = d.Lesson(a, a.Id, d.Bookings.Any(b => b.AppointmentId == a.Id && b.CustomerId == cid)),
						friends = d.Bookings.Where(b => b.AppointmentId == a.Id && friends.Contains(b.CustomerId)).Select(b => d.Cus(r, d.Customer(b.CustomerId)!))
					});
			}));

		app.MapGet("/api/classes/ecomm_get_bookings", (string? token, string? customerid, string? startdate, string? enddate) => Auth(token, me =>
		{
			if (!Dates(startdate, enddate, out var from, out var to)) return Err("Intervallo di date non valido");
			var cid = Who(customerid, me);
			return d.Bookings.Where(b => b.CustomerId == cid).Select(b => (b, a: d.Appointments.First(a => a.Id == b.AppointmentId)))
				.Where(x => x.a.Start >= from && x.a.Start <= to).OrderBy(x => x.a.Start).Select(x => d.Lesson(x.a, x.b.Id, true));
		}));

		app.MapPost("/api/classes/ecomm_insert_booking", (string? token, string? appointmentid, string? customerid) => Auth(token, me =>
		{
			var cid = Who(customerid, me);
			var a = d.Appointments.FirstOrDefault(a => a.Id == T(appointmentid));
			if (a == null) return Err("Lezione non trovata");
			if (d.Bookings.Any(b => b.AppointmentId == a.Id && b.CustomerId == cid)) return Err("Hai già prenotato questa lezione");
			if (a.Availability <= 0) return Err("Lezione al completo: non ci sono posti disponibili");
			a.Availability--;
			d.Bookings.Add(new Booking { Id = d.NewId("b"), AppointmentId = a.Id, CustomerId = cid });
			return Ok;
		}));

		app.MapGet("/api/social/getWall", (string? appiKey) =>
			d.Do(() => T(appiKey) == d.ApiKey ? d.Wall.OrderByDescending(w => w.dateTime) : Err("Chiave applicazione non valida")));

		app.MapGet("/api/social/getWhatsNew", (string? token, string? customerid) =>
			Auth(token, me => d.News.GetValueOrDefault(Who(customerid, me))?.OrderByDescending(n => n.dateTime) ?? Enumerable.Empty<WhatsNew>()));

		app.MapGet("/api/social/getFriends", (HttpRequest r, string? token, string? customerid) =>
			Auth(token, me => d.FriendIds(Who(customerid, me)).Select(id => d.Cus(r, d.Customer(id)!))));

		app.MapGet("/api/social/getFriendshipRequests", (HttpRequest r, string? token, string? customerid) => Auth(token, me =>
			d.Friendships.Where(f => f.Status == "pending" && f.Recipient == Who(customerid, me)).Select(f => new
			{
				id = f.Id, status = f.Status, date = f.Date, recipient = d.Cus(r, d.Customer(f.Recipient)!), sender = d.Cus(r, d.Customer(f.Sender)!)
			})));

		app.MapGet("/api/social/findFriends", (HttpRequest r, string? token, string? customerid) => Auth(token, me =>
		{
			var cid = Who(customerid, me);
			var friends = d.FriendIds(cid).ToHashSet();
			return d.Customers.Where(c => c.Id != cid && !friends.Contains(c.Id)).Select(c => d.Cus(r, c));
		}));

		app.MapPost("/api/social/deleteFriendship", (string? token, string? customerid_1, string? customerid_2) => Auth(token, me =>
		{
			string a = Who(customerid_1, me), b = T(customerid_2);
			return d.Friendships.RemoveAll(f => f.Sender == a && f.Recipient == b || f.Sender == b && f.Recipient == a) > 0 ? Ok : Err("Amicizia non trovata");
		}));

		app.MapPost("/api/social/requestFriendship", (string? token, string? customerid, string? recipientid) => Auth(token, me =>
		{
			string from = Who(customerid, me), to = T(recipientid);
			if (d.Customer(to) == null || from == to) return Err("Destinatario non valido");
			if (d.Friendships.Any(f => f.Sender == from && f.Recipient == to || f.Sender == to && f.Recipient == from))
				return Err("Esiste già un'amicizia o una richiesta con questa persona");
			d.Friendships.Add(new Friendship { Id = d.NewId("f"), Sender = from, Recipient = to, Date = DateTime.Now });
			return Ok;
		}));

		app.MapPost("/api/social/updateFriendship", (string? token, string? friendshipid, string? status) => Auth(token, me =>
		{
			var f = d.Friendships.FirstOrDefault(f => f.Id == T(friendshipid) && f.Status == "pending" && f.Recipient == me.Id);
			if (f == null) return Err("Richiesta di amicizia non trovata");
			if (T(status) == "accepted") (f.Status, f.Date) = ("accepted", DateTime.Now);
			else if (T(status) == "refused") d.Friendships.Remove(f);
			else return Err("Stato non valido");
			return Ok;
		}));

		app.MapPost("/api/social/setProfile", (string? token, ProfilePost body) => Auth(token, me =>
		{
			if (body.profile == null) return Err("Profilo mancante");
			d.Profiles[Who(body.customerid, me)] = body.profile;
			return Ok;
		}));

		app.MapGet("/api/social/getProfile", (string? token, string? customerid) =>
			Auth(token, me => d.Profiles.GetValueOrDefault(Who(customerid, me)) ?? new Profile("", true, true, "only friends", "only friends")));

		app.MapGet("/s1", (HttpRequest r, string? method, string? id, string? clubid) => d.Do(() => T(method) switch
		{
			"getClubsAccount" => T(id) == d.AccountId ? d.Clubs.Select(c => new { gestionaleid = c.Id, name = c.Name, activities = c.Classes }) : Err("Account sconosciuto"),
			"getClubInfo" => d.Clubs.Where(c => c.Id == T(clubid) && c.Info != null).Select(c => c.Info with { image = Data.Img(r, Data.CoverName(c)) }),
			"getNewsList" => d.Clubs.Where(c => c.Id == T(clubid)).SelectMany(c => c.Promos),
			_ => Err("Metodo sconosciuto")
		}));

		app.MapPost("/portal", async (HttpRequest r, string? method) =>
		{
			var parts = await ReadParts(r);
			string Field(string name) => parts.TryGetValue(name, out var v) ? Encoding.UTF8.GetString(v).Trim() : "";
			return d.Do(() =>
			{
				var code = Field("profilecode");
				if (parts.Count == 0 || Field("idaccount") != d.AccountId) return Err("Account non valido");
				if (d.Customer(code) == null) return Err("Cliente sconosciuto");
				if (T(method) == "getImage") return new { imagebig = d.Photos.TryGetValue(code, out var f) ? Data.Img(r, f) : "" };
				if (T(method) != "saveImage") return Err("Metodo sconosciuto");
				if (!parts.TryGetValue("stream", out var bytes) || bytes.Length == 0) return Err("Immagine mancante");
				var ext = Path.GetExtension(Field("filename"));
				var file = $"photo-{code}{(ext is "" ? ".jpg" : ext)}";
				d.Images[file] = bytes;
				d.Photos[code] = file;
				return Ok;
			});
		});

		app.MapGet("/images/{file}", (string file) =>
		{
			lock (d)
				return d.Images.TryGetValue(file, out var bytes)
					? Results.Bytes(bytes, file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "image/jpeg")
					: Results.NotFound();
		});
	}

	// Multipart parts by name, as bytes: the app sends its photo as a part without a file name.
	static async Task<Dictionary<string, byte[]>> ReadParts(HttpRequest r)
	{
		var parts = new Dictionary<string, byte[]>();
		if (!MediaTypeHeaderValue.TryParse(r.ContentType, out var type) || type.Boundary.Length == 0) return parts;
		var reader = new MultipartReader(HeaderUtilities.RemoveQuotes(type.Boundary).Value!, r.Body);
		for (var s = await reader.ReadNextSectionAsync(); s != null; s = await reader.ReadNextSectionAsync())
			if (ContentDispositionHeaderValue.TryParse(s.ContentDisposition, out var cd))
			{
				var ms = new MemoryStream();
				await s.Body.CopyToAsync(ms);
				parts[HeaderUtilities.RemoveQuotes(cd.Name).Value ?? ""] = ms.ToArray();
			}
		return parts;
	}
}
