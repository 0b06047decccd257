/*
 * Integration tests drive the running web application over HTTP and check its results directly in
 * the MySQL database. The helpers insert lookup rows whose names get a unique suffix, so tests
 * don't collide with each other or with earlier runs. They also fetch pages and build form posts
 * that carry the anti-forgery token. Each test seeds its own data, calls one endpoint, and asserts
 * on HTML fragments, redirect status and location, and row counts.
 */
using System.Net;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

// Talks HTTP to the program that run.sh started at http://127.0.0.1:8080/ and seeds or reads its database.
public class AutoSearchTests
{
    /// <summary>
    /// Redirects are not followed, so tests can assert the redirect status and its Location. The
    /// single shared client keeps cookies between calls, which lets the anti-forgery cookie from a
    /// form page go along with the later post.
    /// </summary>
    static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/"),
        Timeout = TimeSpan.FromMinutes(3)
    };

    static long Sql(string sql, params object[] values)
    {
        using var connection = new MySqlConnection("Server=127.0.0.1;Port=3306;Database=autosearch;Uid=autosearch;Pwd=autosearch");
        connection.Open();
        using var command = new MySqlCommand(sql, connection);
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("@p" + i, values[i]);
        return Convert.ToInt64(command.ExecuteScalar() ?? 0L);
    }

    /// <summary>
    /// A markId of 0 inserts only a name into the given table. Any other value always inserts into
    /// Models, whatever table is passed. The table name is interpolated into the SQL, so only fixed
    /// names are passed in.
    /// </summary>
    static long Insert(string table, string name, long markId = 0) => markId == 0
        ? Sql($"INSERT INTO {table} (name) VALUES (@p0); SELECT LAST_INSERT_ID()", name)
        : Sql("INSERT INTO Models (name, markId) VALUES (@p0, @p1); SELECT LAST_INSERT_ID()", name, markId);

    /// <summary>
    /// Appends the first 8 hex digits of a new GUID, so "Лада" becomes "Лада" followed by 8 random
    /// hex characters.
    /// </summary>
    static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);

    static Task<string> Get(string url) => client.GetStringAsync(url);

    static async Task<HttpResponseMessage> Post(string url, IEnumerable<KeyValuePair<string, string>> fields) =>
        await client.PostAsync(url, new FormUrlEncodedContent(fields));

    record Seed(long mark, long model, long carcass, long transmission);

    static Seed SeedOne()
    {
        // The make is inserted first because the model row needs its id.
        long mark = Insert("Marks", Unique("Марка"));
        return new Seed(mark, Insert("Models", Unique("Модель"), mark), Insert("Carcasses", Unique("Кузов")), Insert("TransmissionTypes", Unique("КПП")));
    }

    // The anti-forgery token comes from the form; the client keeps its cookie for the post.
    static async Task<List<KeyValuePair<string, string>>> OfferForm(Seed seed, string color, string contacts, params string[] photoes)
    {
        // Captures the value of the hidden token input from the form. If the input is absent, the
        // token is an empty string.
        string token = Regex.Match(await Get("Offer/Add"), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var fields = new List<KeyValuePair<string, string>> { new("__RequestVerificationToken", token) };
        foreach (var (key, value) in new[] { ("markId", seed.mark.ToString()), ("modelId", seed.model.ToString()), ("carcassId", seed.carcass.ToString()),
            ("transmissionTypeId", seed.transmission.ToString()), ("productionYear", "2015"), ("mileage", "80000"), ("color", color),
            ("cost", "1500000"), ("contacts", contacts), ("text", "Хорошая машина") })
            fields.Add(new(key, value));
        // Each photo gets the repeated key "photoes" so the server binds them as a list. Empty
        // values are sent as they are.
        fields.AddRange(photoes.Select(a => new KeyValuePair<string, string>("photoes", a)));
        return fields;
    }

    [Fact]
    public async Task HomeListsTheMakes()
    {
        string first = Unique("Лада"), second = Unique("BMW");
        long firstId = Insert("Marks", first), secondId = Insert("Marks", second);

        string page = await Get("");

        Assert.Contains($"<option value=\"{firstId}\">{first}</option>", page);
        Assert.Contains($"<option value=\"{secondId}\">{second}</option>", page);
    }

    [Fact]
    public async Task DetailsShowTheOfferAndAnUnknownIdShowsNotFound()
    {
        string mark = Unique("Лада"), model = Unique("Нива"), carcass = Unique("Внедорожник"), transmission = Unique("Механика");
        long markId = Insert("Marks", mark);
        long offer = Sql("INSERT INTO Offers (modelId, carcassId, transmissionTypeId, productionYear, color, mileage, cost, text, contacts, markId) " +
            "VALUES (@p0, @p1, @p2, 2011, 'Зелёный', 150000, 300000, 'Без ржавчины', 'Иван 8-900', @p3); SELECT LAST_INSERT_ID()",
            Insert("Models", model, markId), Insert("Carcasses", carcass), Insert("TransmissionTypes", transmission), markId);
        // Both photo rows reuse @p0, so they belong to the same offer.
        Sql("INSERT INTO OfferPhotoes (offerId, photo) VALUES (@p0, 'http://photo/1.jpg'), (@p0, 'http://photo/2.jpg')", offer);

        string page = await Get($"Offer/Details/{offer}");

        foreach (var text in new[] { $"<h1>{mark} {model}</h1>", carcass, transmission, "2011", "Зелёный", "150000", "300000", "Без ржавчины", "Иван 8-900",
            "<img src=\"http://photo/1.jpg\"", "<img src=\"http://photo/2.jpg\"" })
            Assert.Contains(text, page);
        // An id that high has no offer, so the page should show the not-found text.
        Assert.Contains("Объявление не найдено", await Get("Offer/Details/999999999"));
    }

    [Fact]
    public async Task AddFormListsMakesBodyTypesAndTransmissionTypes()
    {
        var seed = SeedOne();

        string page = await Get("Offer/Add");

        Assert.Contains($"<option value=\"{seed.mark}\">", page);
        Assert.Contains($"<option value=\"{seed.carcass}\">", page);
        Assert.Contains($"<option value=\"{seed.transmission}\">", page);
        Assert.Contains("name=\"__RequestVerificationToken\"", page);
    }

    [Fact]
    public async Task GetModelsGivesOnlyTheModelsOfTheMake()
    {
        var one = SeedOne();
        var other = SeedOne();

        string models = await (await Post("Offer/GetModels", [new("markId", one.mark.ToString())])).Content.ReadAsStringAsync();

        Assert.Contains($"<option value=\"{one.model}\">", models);
        Assert.DoesNotContain($"<option value=\"{other.model}\">", models);
        // An unknown make should yield a response with no options at all.
        Assert.DoesNotContain("<option", await (await Post("Offer/GetModels", [new("markId", "999999999")])).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task AValidOfferIsStoredWithDistinctPhotosAndLeadsToSuccess()
    {
        string contacts = Unique("Пётр ");
        // Sends four photos: a, empty, a again, and b. The test expects the server to drop the
        // empty one and the repeat, which leaves exactly two rows.
        var response = await Post("Offer/Add", await OfferForm(SeedOne(), "Белый", contacts, "http://photo/a.jpg", "", "http://photo/a.jpg", "http://photo/b.jpg"));

        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Equal("/Offer/Success", response.Headers.Location.OriginalString);
        Assert.Contains("Объявление добавлено", await Get("Offer/Success"));
        long offer = Sql("SELECT id FROM Offers WHERE contacts = @p0", contacts);
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM OfferPhotoes WHERE offerId = @p0 AND photo IN ('http://photo/a.jpg', 'http://photo/b.jpg')", offer));
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM OfferPhotoes WHERE offerId = @p0", offer));

        contacts = Unique("Пётр ");
        Assert.Equal(HttpStatusCode.Redirect, (await Post("Offer/Add", await OfferForm(SeedOne(), "Белый", contacts))).StatusCode);
        // With no photos sent, the subquery still finds the new offer and its photo count must be
        // 0.
        Assert.Equal(0, Sql("SELECT COUNT(*) FROM OfferPhotoes WHERE offerId = (SELECT id FROM Offers WHERE contacts = @p0)", contacts));
    }

    [Fact]
    public async Task AnInvalidOrUnprotectedOfferIsNotStored()
    {
        string contacts = Unique("Пётр ");
        var seed = SeedOne();
        long other = Insert("Models", Unique("Другая"), seed.mark);
        // An empty color should fail validation. The form is then shown again with the chosen
        // model selected and the make's other models listed.
        var fields = await OfferForm(seed, "", contacts);

        string page = await (await Post("Offer/Add", fields)).Content.ReadAsStringAsync();

        Assert.Contains("Не указан цвет", page);
        Assert.Contains($"<option selected=\"selected\" value=\"{seed.model}\">", page);
        Assert.Contains($"<option value=\"{other}\">", page);

        fields = await OfferForm(seed, "Белый", contacts);
        // The token is the first field, so Skip(1) posts the form without it. The post must not
        // redirect, and the count below confirms that neither post stored an offer.
        Assert.NotEqual(HttpStatusCode.Redirect, (await Post("Offer/Add", fields.Skip(1))).StatusCode);
        Assert.Equal(0, Sql("SELECT COUNT(*) FROM Offers WHERE contacts = @p0", contacts));
    }

    static async Task<HttpResponseMessage> Upload(string csv)
    {
        var content = new MultipartFormDataContent();
        // A null csv sends a multipart body with no file part.
        if (csv != null)
            content.Add(new StringContent(csv), "dataFile", "offers.csv");
        return await client.PostAsync("Load", content);
    }

    [Fact]
    public async Task LoadingAFileStoresItsValidLines()
    {
        string mark = Unique("Тойота");
        string csv = "id;mark;model;carcass;productionYear;color;mileage;transmissionType;cost;photos;text;contacts\n" +
            $"1;{mark};Королла;Седан;2012;Белый;120 000 км;Автомат;650000;http://p/1.jpg, http://p/2.jpg,http://p/1.jpg;Отличное состояние;+7 911\n" +
            $"2;{mark};Камри;Хэтчбек;2016;Серый;50000;Вариатор;1200000;;Один владелец;+7 912\n" +
            $"3;{mark};Королла;Седан;двадцать;Синий;1;Автомат;1;;т;к\n";

        var response = await Upload(csv);

        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Equal("/Load?success=true", response.Headers.Location.OriginalString);
        Assert.Contains("Данные успешно загружены", await Get("Load?success=true"));
        long markId = Sql("SELECT id FROM Marks WHERE name = @p0", mark);
        Assert.Equal(1, Sql("SELECT COUNT(*) FROM Marks WHERE name = @p0", mark));
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM Offers WHERE markId = @p0", markId));
        long offer = Sql("SELECT id FROM Offers WHERE markId = @p0 AND mileage = 120000", markId);
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM OfferPhotoes WHERE offerId = @p0", offer));
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM Models WHERE markId = @p0", markId));
    }

    [Fact]
    public async Task LoadingWithoutAFileShowsTheFormAgain()
    {
        // Counts offers before and after, so an upload that is refused must leave the total
        // unchanged.
        long offers = Sql("SELECT COUNT(*) FROM Offers");

        var response = await Upload(null);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("field-validation-error", await response.Content.ReadAsStringAsync());
        Assert.Equal(offers, Sql("SELECT COUNT(*) FROM Offers"));
    }
}
