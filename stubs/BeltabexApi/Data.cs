// Stand-in for the club's server: its in-memory data, seeded from seed.json, and the club cover images.
using System.Buffers.Binary;
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BeltabexApi;

// Records written out as they are carry the wire names.
public record Cls(string id, string name);
public record Info(string facebookid, string phone, string note, string web, string? image, string facebookpage, string instagrampage, string address, string times);
public record Promo(string id, string title, string content, DateTime? startdate, DateTime? enddate, DateTime CreatedTime);
public record Post(string objectID, string objectType, string description, string branchID, DateTime dateTime);
public record WhatsNew(string objectID, string objectType, string title, string description, string branchID, DateTime dateTime);
public record Profile(string? about, bool notification_approval, bool socialsearches_visibility, string? calendar_visibility, string? entries_visibility);
public record ProfilePost(string? customerid, Profile? profile);

public class Club { public string Id = "", Name = "", Color = "#808080"; public Info Info = null!; public List<Cls> Classes = []; public List<Promo> Promos = []; }
public class Cust { public string Id = "", FirstName = "", LastName = "", Email = "", Username = "", Password = ""; }
public class Friendship { public string Id = "", Status = "pending", Sender = "", Recipient = ""; public DateTime Date; }
public class Appt { public string Id = "", Branch = "", Activity = "", Skill = "", At = "", Room = ""; public int Day, Minutes, Availability; public DateTime Start; }
public class Booking { public string Id = "", AppointmentId = "", CustomerId = ""; }

public class Data
{
	public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
	{
		PropertyNamingPolicy = null, IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, Converters = { new LocalTime() }
	};

	public string ApiKey = "", AccountId = "";
	public List<Club> Clubs = [];
	public List<Cust> Customers = [];
	public List<Friendship> Friendships = [];
	public List<Post> Wall = [];
	public Dictionary<string, List<WhatsNew>> News = [];
	public Dictionary<string, Profile> Profiles = [];
	public List<Appt> Appointments = [];
	public List<Booking> Bookings = [];
	[JsonIgnore] public Dictionary<string, Cust> Tokens = [];
	[JsonIgnore] public Dictionary<string, byte[]> Images = [];
	[JsonIgnore] public Dictionary<string, string> Photos = [];
	int seq = 100;

	public static Data Load()
	{
		var d = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), Json)!;
		foreach (var a in d.Appointments) a.Start = DateTime.Today.AddDays(a.Day) + TimeSpan.Parse(a.At, CultureInfo.InvariantCulture);
		foreach (var c in d.Clubs) d.Images[CoverName(c)] = Png(c.Color, 400, 200);
		return d;
	}

	public static string CoverName(Club c) => $"cover-{c.Id}.png";
	public string NewId(string prefix) => prefix + ++seq;
	public Cust? Customer(string id) => Customers.FirstOrDefault(c => c.Id == id);

	public IResult Do(Func<object> f)
	{
		lock (this) return Results.Text(JsonSerializer.Serialize(f(), Json), "application/json", Encoding.UTF8);
	}

	public IEnumerable<string> FriendIds(string id) =>
		Friendships.Where(f => f.Status == "accepted" && (f.Sender == id || f.Recipient == id)).Select(f => f.Sender == id ? f.Recipient : f.Sender);

	public static string Img(HttpRequest r, string file) => $"{r.Scheme}://{r.Host}/images/{Uri.EscapeDataString(file)}";

	public object Cus(HttpRequest r, Cust c) =>
		new { id = c.Id, firstname = c.FirstName, lastname = c.LastName, email = c.Email, imagebig = Photos.TryGetValue(c.Id, out var f) ? Img(r, f) : "" };

	public object Lesson(Appt a, string id, bool booked)
	{
		var club = Clubs.First(c => c.Id == a.Branch);
		return new
		{
			id, appointmentid = a.Id, availability = a.Availability, activityname = club.Classes.First(x => x.id == a.Activity).name, skill = a.Skill,
			timestart = a.Start, timeend = a.Start.AddMinutes(a.Minutes), date = a.Start.Date, isBooking = booked, objectname = a.Room, objecttype = "Sala", branchname = club.Name
		};
	}

	// A gradient of the club's colour as a PNG: signature, header, zlib-compressed rows (filter 0, RGB), end.
	static byte[] Png(string hex, int w, int h)
	{
		var rgb = Convert.FromHexString(hex.TrimStart('#'));
		var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal))
			for (int y = 0; y < h; y++)
			{
				zs.WriteByte(0);
				for (int x = 0; x < w; x++)
					foreach (var v in rgb) zs.WriteByte((byte)(v * (2 * w + h - x - y) / (2 * w + h)));
			}
		var png = new MemoryStream();
		png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
		Chunk(png, "IHDR", [.. BE((uint)w), .. BE((uint)h), 8, 2, 0, 0, 0]);
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND", []);
		return png.ToArray();
	}

	static void Chunk(Stream s, string type, byte[] data)
	{
		byte[] body = [.. Encoding.ASCII.GetBytes(type), .. data];
		uint crc = ~0u;
		foreach (var b in body)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
		}
		s.Write(BE((uint)data.Length));
		s.Write(body);
		s.Write(BE(~crc));
	}

	static byte[] BE(uint v) { var b = new byte[4]; BinaryPrimitives.WriteUInt32BigEndian(b, v); return b; }
}

// Dates travel as local "yyyy-MM-ddTHH:mm:ss", with no zone.
public class LocalTime : JsonConverter<DateTime>
{
	public override DateTime Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => DateTime.Parse(r.GetString()!, CultureInfo.InvariantCulture);
	public override void Write(Utf8JsonWriter w, DateTime v, JsonSerializerOptions o) => w.WriteStringValue(v.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
}
