// Stand-in for the site's access-control server: the REST routes the app's service clients call,
// each answered from the in-memory State. No real server or door controller runs here.
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;

namespace IntegraServer
{
    public static class Server
    {
        public const string DefaultUrl = "http://127.0.0.1:8143";

        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// Builds the server on the URL given with --urls, else on DefaultUrl, with a fresh state
        /// from the seed file; tests start it in their own process.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls(DefaultUrl);

            var app = builder.Build();
            Map(app, State.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            return app;
        }

        static IResult Json(object value)
        {
            return Results.Text(JsonConvert.SerializeObject(value), "application/json");
        }

        static T Body<T>(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
                return JsonConvert.DeserializeObject<T>(reader.ReadToEndAsync().Result);
        }

        static bool StartsWith(string value, string lead)
        {
            return value != null && value.StartsWith(lead.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        // The suggestion rows the search pages show: "cardnumber: First Last".
        static IEnumerable<string> Rows(IEnumerable<CardHolder> holders, Func<Card, bool> cardFilter)
        {
            return holders.SelectMany(h => h.Cards.Where(cardFilter).Select(c => c.CardNumber + ": " + h.Firstname + " " + h.Surname))
                          .OrderBy(r => r).ToList();
        }

        static void Map(WebApplication app, State state)
        {
            // Each handler runs under one lock, so a request sees and leaves the state whole.
            void Get(string route, Func<HttpContext, SiteData, object> handler) =>
                app.MapGet(route, (HttpContext ctx) => Run(ctx, handler));
            void Post(string route, Func<HttpContext, SiteData, object> handler) =>
                app.MapPost(route, (HttpContext ctx) => Run(ctx, handler));
            IResult Run(HttpContext ctx, Func<HttpContext, SiteData, object> handler)
            {
                lock (state)
                {
                    var siteId = ctx.Request.RouteValues["site"] as string;
                    var site = state.Site(siteId);
                    if (siteId != null && site == null)
                        return Results.NotFound();
                    var result = handler(ctx, site);
                    return result as IResult ?? Json(result);
                }
            }
            string Arg(HttpContext ctx, string name) => ctx.Request.RouteValues[name] as string;
            int IntArg(HttpContext ctx, string name) => int.Parse(Arg(ctx, name));

            // system
            Get("api/Ping", (ctx, s) => true);
            Get("api/st", (ctx, s) => state.Sites.Keys.ToList());
            Get("api/st/c", (ctx, s) => state.CurrentSite);
            // The licence authority: this stand-in never grants a licence.
            Get("api/ss/{site}", (ctx, s) => new CompanySettings { CompanyName = Arg(ctx, "site"), IsRegistered = true, HasLicense = false });
            app.MapGet("api/u/{user}/{password}/{site}", (HttpContext ctx) =>
            {
                // The app escapes the name and password; a route value would keep an escaped '/', so
                // the three are read from the raw path.
                var raw = ctx.Features.Get<IHttpRequestFeature>().RawTarget.Split('?')[0].Split('/').Select(Uri.UnescapeDataString).ToArray();
                string user = raw[^3], password = raw[^2], site = raw[^1];
                lock (state)
                {
                    var found = state.Site(site) == null ? null : state.Users.FirstOrDefault(u =>
                        string.Equals(u.UserID, user, StringComparison.OrdinalIgnoreCase) && u.Password == password);
                    if (found == null)
                        return Json(null);
                    var answer = JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(found));
                    answer.Password = null;
                    answer.IsAuthenticated = true;
                    return Json(answer);
                }
            });

            // access levels, areas and who is where
            Get("api/al/{site}", (ctx, s) => s.AccessLevels);
            Get("api/area/{site}", (ctx, s) => s.Areas);
            Get("api/cardlog/{site}/{area}", (ctx, s) =>
                s.CardholderAreas.Where(p => IntArg(ctx, "area") == 0 || p.AreaID == IntArg(ctx, "area")).ToList<CardholderArea>());
            Get("api/cardlogcard/{site}/{card}", (ctx, s) =>
                s.CardholderAreas.Where(p => p.CardNumber == Arg(ctx, "card")).ToList<CardholderArea>());
            Get("api/cardlogcardholder/{site}/{holder}", (ctx, s) =>
                s.CardholderAreas.Where(p => p.CardHolderID.ToString() == Arg(ctx, "holder")).ToList<CardholderArea>());

            // cards
            Get("api/c/{site}/{holder}", (ctx, s) => s.AllCards().Where(c => c.fCardID == IntArg(ctx, "holder")).ToList());
            Get("api/c/ex/{site}/{card}", (ctx, s) => s.AllCards().Any(c => c.CardNumber == Arg(ctx, "card")));
            Get("api/c/sg/{site}/{lead}", (ctx, s) => Rows(s.CardHolders, c => StartsWith(c.CardNumber, Arg(ctx, "lead"))));
            Post("api/c/{site}", (ctx, s) =>
            {
                var card = Body<Card>(ctx.Request);
                var holder = s.CardHolders.FirstOrDefault(h => h.CardID == card.fCardID);
                if (holder == null || s.AllCards().Any(c => c.CardNumber == card.CardNumber))
                    return Results.Conflict();
                holder.Cards.Add(card);
                s.Link(holder);
                return Results.Ok();
            });
            Post("api/c/u/{site}", (ctx, s) =>
            {
                var card = Body<Card>(ctx.Request);
                var holder = s.FindHolderByCard(card.CardNumber);
                if (holder == null)
                    return Results.NotFound();
                card.IsDirty = false;
                holder.Cards[holder.Cards.FindIndex(c => c.CardNumber == card.CardNumber)] = card;
                s.Link(holder);
                return Results.Ok();
            });

            // card holders
            Get("api/ch/{site}", (ctx, s) => s.CardHolders);
            Get("api/ch/{site}/{card}", (ctx, s) => s.CardHolders.Where(h => h.Cards.Any(c => c.CardNumber == Arg(ctx, "card"))).ToList());
            Get("api/ch/sg/{site}/{lead}/fn", (ctx, s) => Rows(s.CardHolders.Where(h => StartsWith(h.Firstname, Arg(ctx, "lead"))), c => true));
            Get("api/ch/sg/{site}/{lead}/ln", (ctx, s) => Rows(s.CardHolders.Where(h => StartsWith(h.Surname, Arg(ctx, "lead"))), c => true));
            Post("api/ch/{site}", (ctx, s) =>
            {
                var holder = Body<CardHolder>(ctx.Request);
                if (holder.Cards.Any(n => s.AllCards().Any(c => c.CardNumber == n.CardNumber)))
                    return Results.Conflict();
                holder.CardID = s.CardHolders.Count == 0 ? 1 : s.CardHolders.Max(h => h.CardID) + 1;
                holder.IsDirty = false;
                holder.Cards.ForEach(c => c.IsDirty = false);
                s.CardHolders.Add(holder);
                s.Link(holder);
                return Results.Ok();
            });
            Post("api/ch/upd/{site}", (ctx, s) =>
            {
                var holder = Body<CardHolder>(ctx.Request);
                var index = s.CardHolders.FindIndex(h => h.CardID == holder.CardID);
                if (index < 0)
                    return Results.NotFound();
                holder.IsDirty = false;
                holder.Cards.ForEach(c => c.IsDirty = false);
                s.CardHolders[index] = holder;
                s.Link(holder);
                return Results.Ok();
            });

            // doors, inputs and outputs: the status, and commands that change it
            MapDevices("dr", s => s.Doors, (s, door, cmd) =>
            {
                if (cmd == PanelCommand.LockDoor) door.Status &= ~(int)DoorStatusEnum.LockStatus;
                else if (cmd == PanelCommand.UnlockDoor) door.Status |= (int)DoorStatusEnum.LockStatus;
                else if (cmd != PanelCommand.GrantAccess) return false;
                s.Log(cmd == PanelCommand.GrantAccess ? LogGroupType.AccessGranted : LogGroupType.ModeChanged, door, door.Name + ": " + cmd + " by operator");
                return true;
            });
            MapDevices("ip", s => s.Inputs, (s, input, cmd) =>
            {
                if (cmd == PanelCommand.Arm) input.Status &= ~(int)InputStatusEnum.Disarmed;
                else if (cmd == PanelCommand.Disarm) input.Status |= (int)InputStatusEnum.Disarmed;
                else return false;
                s.Log(LogGroupType.Input, input, input.Name + ": " + cmd + " by operator");
                return true;
            });
            MapDevices("op", s => s.Outputs, (s, output, cmd) =>
            {
                if (cmd == PanelCommand.TurnOn) output.Status = (output.Status & ~0xff) | (int)OutputStatusEnum.On;
                else if (cmd == PanelCommand.TurnOff) output.Status = (output.Status & ~0xff) | (int)OutputStatusEnum.Off;
                else return false;
                s.Log(LogGroupType.Output, output, output.Name + ": " + cmd + " by operator");
                return true;
            });
            void MapDevices<T>(string prefix, Func<SiteData, List<T>> list, Func<SiteData, T, PanelCommand, bool> command) where T : Device
            {
                Get("api/" + prefix + "/{site}/e", (ctx, s) => list(s));
                Get("api/" + prefix + "/status/{site}/{id}", (ctx, s) =>
                    (object)list(s).FirstOrDefault(d => d.Id == IntArg(ctx, "id"))?.Status ?? Results.NotFound());
                // The command comes as its number (doors) or its name (inputs, outputs).
                Post("api/" + prefix + "/{site}/{id}/{cmd}", (ctx, s) =>
                {
                    var device = list(s).FirstOrDefault(d => d.Id == IntArg(ctx, "id"));
                    if (device == null)
                        return Results.NotFound();
                    if (!Enum.TryParse(Arg(ctx, "cmd"), true, out PanelCommand cmd) || !Enum.IsDefined(typeof(PanelCommand), cmd))
                        return Results.BadRequest();
                    // An offline panel (status -1) takes no command.
                    if (device.Status == -1)
                        return Results.Conflict();
                    return command(s, device, cmd) ? Results.Ok() : Results.BadRequest();
                });
            }

            // history: the last N days of the wanted log groups, newest first, at most M rows
            IEnumerable<Event> History(HttpContext ctx, SiteData s, Func<Event, bool> filter)
            {
                var groups = Arg(ctx, "groups").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                var from = DateTime.Now.AddDays(-IntArg(ctx, "days"));
                return s.Events.Where(e => groups.Contains(e.LogGroup) && e.EventDate >= from && filter(e))
                               .OrderByDescending(e => e.EventDate).Take(IntArg(ctx, "max")).ToList();
            }
            Get("api/ae/c/{locale}/{site}/{card}/{days}/{max}/{groups}", (ctx, s) =>
                History(ctx, s, e => e.CardNumber == Arg(ctx, "card")));
            Get("api/ae/d/{locale}/{site}/{panel}/{device}/{days}/{max}/{groups}", (ctx, s) =>
                History(ctx, s, e => e.PanelId == IntArg(ctx, "panel") && e.AccessPointId == IntArg(ctx, "device")));

            // holidays, keyed by HolidayNumber
            Get("api/hd/{site}", (ctx, s) => s.Holidays);
            Get("api/hd/e/{site}/{name}/{number}", (ctx, s) => s.Holidays.Any(h =>
                string.Equals(h.HolidayName, Arg(ctx, "name"), StringComparison.OrdinalIgnoreCase) && h.HolidayNumber != IntArg(ctx, "number")));
            Post("api/hd/c/{site}/{download}", (ctx, s) =>
            {
                var holiday = Body<Holiday>(ctx.Request);
                holiday.HolidayNumber = holiday.Id = s.Holidays.Count == 0 ? 1 : s.Holidays.Max(h => h.HolidayNumber) + 1;
                s.Holidays.Add(holiday);
                return Results.Ok();
            });
            Post("api/hd/u/{site}/{download}", (ctx, s) =>
            {
                var holiday = Body<Holiday>(ctx.Request);
                var index = s.Holidays.FindIndex(h => h.HolidayNumber == holiday.HolidayNumber);
                if (index < 0)
                    return Results.NotFound();
                s.Holidays[index] = holiday;
                return Results.Ok();
            });
            Post("api/hd/d/{site}/{number}/{download}", (ctx, s) =>
                s.Holidays.RemoveAll(h => h.HolidayNumber == IntArg(ctx, "number")) > 0 ? Results.Ok() : Results.NotFound());

            // schedules, keyed by ID; the plain list leaves out the time zones
            Get("api/sc/{site}", (ctx, s) => s.Schedules.Select(c => new Schedule { ID = c.ID, Name = c.Name }).ToList());
            Get("api/sc/a/{site}", (ctx, s) => s.Schedules);
            Post("api/sc/c/{site}/{download}", (ctx, s) =>
            {
                var schedule = Body<Schedule>(ctx.Request);
                schedule.ID = s.Schedules.Count == 0 ? 1 : s.Schedules.Max(c => c.ID) + 1;
                schedule.TimeZones.ForEach(t => t.fTGID = schedule.ID);
                s.Schedules.Add(schedule);
                return Results.Ok();
            });
            Post("api/sc/u/{site}/{download}", (ctx, s) =>
            {
                var schedule = Body<Schedule>(ctx.Request);
                var index = s.Schedules.FindIndex(c => c.ID == schedule.ID);
                if (index < 0)
                    return Results.NotFound();
                schedule.TimeZones.ForEach(t => t.fTGID = schedule.ID);
                s.Schedules[index] = schedule;
                return Results.Ok();
            });
            Post("api/sc/d/{site}/{id}/{download}", (ctx, s) =>
                s.Schedules.RemoveAll(c => c.ID == IntArg(ctx, "id")) > 0 ? Results.Ok() : Results.NotFound());
        }
    }
}
