// Stand-in for the site's access-control server: its in-memory state, loaded at start from
// seed.json and changed by what the app sends. No real server or door controller runs here.
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;

namespace IntegraServer
{
    /// <summary>
    /// Everything the server knows: its sites, their records and the operators.
    /// </summary>
    public class State
    {
        public string CurrentSite { get; set; }
        public List<User> Users { get; set; } = new List<User>();
        public Dictionary<string, SiteData> Sites { get; set; } = new Dictionary<string, SiteData>(StringComparer.OrdinalIgnoreCase);

        public static State Load(string path)
        {
            var state = JsonConvert.DeserializeObject<State>(File.ReadAllText(path));
            foreach (var site in state.Sites.Values)
                site.Resolve(DateTime.Now);
            return state;
        }

        public SiteData Site(string site)
        {
            return site != null && Sites.TryGetValue(site, out var data) ? data : null;
        }
    }

    /// <summary>
    /// The records of one site.
    /// </summary>
    public class SiteData
    {
        public List<AccessLevel> AccessLevels { get; set; } = new List<AccessLevel>();
        public List<Area> Areas { get; set; } = new List<Area>();
        public List<CardHolder> CardHolders { get; set; } = new List<CardHolder>();
        public List<Presence> CardholderAreas { get; set; } = new List<Presence>();
        public List<Door> Doors { get; set; } = new List<Door>();
        public List<Input> Inputs { get; set; } = new List<Input>();
        public List<Output> Outputs { get; set; } = new List<Output>();
        public List<Holiday> Holidays { get; set; } = new List<Holiday>();
        public List<Schedule> Schedules { get; set; } = new List<Schedule>();
        public List<Event> Events { get; set; } = new List<Event>();

        /// <summary>
        /// Fills what the seed leaves out: dates relative to now, names from the linked records.
        /// </summary>
        public void Resolve(DateTime now)
        {
            foreach (var holder in CardHolders)
                Link(holder);
            foreach (var p in CardholderAreas)
            {
                var holder = FindHolderByCard(p.CardNumber);
                var card = holder?.Cards.First(c => c.CardNumber == p.CardNumber);
                p.CardHolderID = holder?.CardID ?? 0;
                p.FirstName = holder?.Firstname ?? "";
                p.LastName = holder?.Surname ?? "";
                p.CardName = card?.CardName ?? "";
                p.AreaName = Areas.FirstOrDefault(a => a.AreaID == p.AreaID)?.AreaName ?? "";
                p.Date = now.AddMinutes(-p.MinutesAgo);
            }
            var id = 0;
            foreach (var e in Events)
            {
                e.Id = e.LogID = ++id;
                e.EventDate = now.AddMinutes(-e.MinutesAgo);
                e.CardHolderName = e.CardHolderName ?? FindHolderByCard(e.CardNumber)?.Name;
            }
        }

        /// <summary>
        /// Gives the holder's name and cards the links the lists and searches read.
        /// </summary>
        public void Link(CardHolder holder)
        {
            holder.Name = holder.Firstname + " " + holder.Surname;
            foreach (var card in holder.Cards)
            {
                card.fCardID = holder.CardID;
                card.HolderFirstname = holder.Firstname;
                card.HolderSurname = holder.Surname;
                card.HolderName = holder.Name;
            }
        }

        public CardHolder FindHolderByCard(string cardNumber)
        {
            return CardHolders.FirstOrDefault(h => h.Cards.Any(c => c.CardNumber == cardNumber));
        }

        public IEnumerable<Card> AllCards()
        {
            return CardHolders.SelectMany(h => h.Cards);
        }

        /// <summary>
        /// Records what happened, so the history routes return it.
        /// </summary>
        public void Log(LogGroupType group, Device device, string message)
        {
            var id = Events.Count == 0 ? 1 : Events.Max(e => e.Id) + 1;
            Events.Add(new Event
            {
                Id = id,
                LogID = id,
                LogGroup = (int)group,
                PanelId = device.PanelID,
                AccessPointId = device.Id,
                AccessPointName = device.Name,
                EventDate = DateTime.Now,
                Message = message
            });
        }
    }

    /// <summary>
    /// A card seen in an area; the seed gives the card, the area and how long ago.
    /// </summary>
    public class Presence : CardholderArea
    {
        public double MinutesAgo { get; set; }
    }

    /// <summary>
    /// An access event with the log group and panel the history routes filter on.
    /// </summary>
    public class Event : AccessEvent
    {
        public int LogGroup { get; set; }
        public int PanelId { get; set; }
        public double MinutesAgo { get; set; }
    }
}
