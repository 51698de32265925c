// Stand-in for the game's server: players, profiles, clans, timelines and referral rewards in memory, with the rules the client relies on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class World
    {
        // The client's enums: UserStatus InClan 0, Kicked 1, Left 2, NoClan 3, ClanDisbanded 4; ClanRole None 0 .. Administrator 3.
        const int InClan = 0, Kicked = 1, Left = 2, NoClan = 3, Disbanded = 4;
        const int None = 0, Member = 1, Moderator = 2, Administrator = 3;
        const int PageSize = 20, MaxMembers = 50;

        sealed class Player
        {
            public string Id, Nickname, Icon, Country, ClanId, KickerId, LastClanTitle;
            public JsonNode LastClanIcon;
            public bool Registered, Pushes;
            public int Status = NoClan, Role;
            public long Score, LastRead;
        }

        sealed class Clan
        {
            public string Id, Title, Country;
            public JsonNode Icon;
            public bool Open;
            public long Created;
            public readonly List<JsonObject> Feed = new List<JsonObject>();
        }

        sealed class Referral { public string InviterId; public long Count; public bool Taken; }

        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        readonly Dictionary<string, Clan> clans = new Dictionary<string, Clan>();
        readonly Dictionary<string, Referral> referrals = new Dictionary<string, Referral>();
        long sequence;

        /// <summary>An invited installation whose reward (count invites) the inviter may take once.</summary>
        public void AddReferral(string inviterId, string installationId, long count)
        {
            lock (this) referrals[installationId] = new Referral { InviterId = inviterId, Count = count };
        }

        /// <returns>The answer, or null for an unknown call.</returns>
        public JsonObject Handle(string path, string playerKey, JsonObject q)
        {
            var answer = Dispatch(path, playerKey, q);
            // Every answer to a clan member tells the unread timeline count, unless the call set it.
            Player me = playerKey != null && players.TryGetValue(playerKey, out var p) ? p : null;
            if (answer != null && !answer.ContainsKey("error") && !answer.ContainsKey("unread") && IsMember(me))
                answer["unread"] = clans[me.ClanId].Feed.Count(f => (long)f["id"] > me.LastRead);
            return answer;
        }

        JsonObject Dispatch(string path, string key, JsonObject q)
        {
            Player me = Get(Str(q, "player_id") ?? key);
            switch (path)
            {
                case "players/register":
                    if (me.Registered) return Error(1, "already registered");
                    me.Registered = true;
                    return SetProfile(me, q);
                case "players/update":
                    return me.Registered ? SetProfile(me, q) : Error(2, "not registered");
                case "players/profiles":
                    var profiles = new JsonArray();
                    foreach (var id in q["ids"].AsArray().Select(i => (string)i).Distinct())
                        if (players.TryGetValue(id, out var pl) && pl.Registered)
                            profiles.Add(new JsonObject { ["id"] = pl.Id, ["nickname"] = pl.Nickname, ["icon"] = pl.Icon, ["country"] = pl.Country });
                    return new JsonObject { ["profiles"] = profiles };
                case "referals/take":
                    if (!referrals.TryGetValue(Str(q, "installation_id") ?? "", out var referral) || referral.Taken || referral.InviterId != me.Id)
                        return Error(30, "no reward");
                    referral.Taken = true;
                    return new JsonObject { ["reward_count"] = referral.Count };

                case "clans/create":
                    if (me.Status == InClan) return Error(409, "already in a clan");
                    if (string.IsNullOrWhiteSpace(Str(q, "title"))) return Error(400, "no title");
                    var created = new Clan { Id = "c" + (++sequence), Created = sequence };
                    clans[created.Id] = created;
                    Edit(created, q);
                    Enter(me, created, Administrator);
                    Post(created, "create", me.Id, created.Title);
                    return ClanJson(created);
                case "clans/update":
                    var edited = ClanOf(q);
                    if (edited == null || !IsIn(me, edited, Moderator)) return Error(403, "not a moderator");
                    if (string.IsNullOrWhiteSpace(Str(q, "title"))) return Error(400, "no title");
                    Edit(edited, q);
                    return ClanJson(edited);
                case "clans/get":
                    var clan = ClanOf(q);
                    return clan == null ? Error(404, "no clan") : ClanJson(clan);
                case "clans/incoming":
                    clan = ClanOf(q);
                    if (clan == null || !IsIn(me, clan, Moderator)) return Error(403, "not a moderator");
                    return new JsonObject { ["users"] = new JsonArray(Members(clan).Where(m => m.Role == None).Select(UserJson).ToArray()) };
                case "clans/join":
                    clan = ClanOf(q);
                    if (clan == null) return Error(404, "no clan");
                    if (me.Status == InClan) return Success(false);
                    if (Members(clan).Count() >= MaxMembers) return Error(10, "no slots");
                    me.Score = (long)q["score"];
                    Enter(me, clan, clan.Open ? Member : None);
                    Post(clan, clan.Open ? "join" : "request", me.Id, null);
                    return Success(true);
                case "clans/leave":
                    clan = ClanOf(q);
                    if (clan == null || !IsIn(me, clan, None)) return Success(false);
                    if (me.Role == Administrator) { Disband(clan, me); return Success(true); }
                    Post(clan, "leave", me.Id, null);
                    Quit(me, clan, Left, null);
                    return Success(true);
                case "clans/delete":
                    clan = ClanOf(q);
                    if (clan == null || !IsIn(me, clan, Administrator)) return Success(false);
                    Disband(clan, me);
                    return Success(true);
                case "users/pushes":
                    if (!IsMember(me)) return Success(false);
                    me.Pushes = (bool)q["enabled"];
                    return Success(true);
                case "clans/score":
                    clan = ClanOf(q);
                    if (clan == null || !IsIn(me, clan, Member)) return Error(403, "not a member");
                    me.Score = (long)q["score"];
                    return new JsonObject { ["player_id"] = me.Id, ["player_score"] = me.Score, ["clan_score"] = Score(clan) };

                case "tops/get":
                    string kind = Str(q, "kind"), country = Str(q, "country");
                    var ranked = kind == "newbies" ? clans.Values.OrderByDescending(c => c.Created)
                        : clans.Values.Where(c => kind != "local" || c.Country == country).OrderByDescending(Score).ThenBy(c => c.Created);
                    return Top(ranked.ToList(), Str(q, "clan_id"), (int)q["page"]);
                case "clans/recommended":
                    long score = (long)q["score"];
                    string own = Str(q, "clan_id"), recommendCountry = Str(q, "country");
                    var recommended = clans.Values.Where(c => c.Open && c.Id != own && Members(c).Count() < MaxMembers)
                        .OrderBy(c => c.Country == recommendCountry ? 0 : 1).ThenBy(c => Math.Abs(Average(c) - score)).ToList();
                    return Top(recommended, own, 1);
                case "clans/search":
                    string title = Str(q, "title") ?? "", searchCountry = Str(q, "country");
                    score = (long)q["score"];
                    var found = clans.Values.Where(c => c.Title.Contains(title, StringComparison.OrdinalIgnoreCase)
                        && (string.IsNullOrEmpty(searchCountry) || c.Country == searchCountry))
                        .OrderBy(c => Math.Abs(Average(c) - score)).Skip(Page(q) * PageSize).Take(PageSize);
                    return new JsonObject { ["clans"] = new JsonArray(found.Select(c => (JsonNode)ClanJson(c)).ToArray()) };

                case "feed/get":
                    clan = ClanOf(q);
                    if (clan == null || !IsIn(me, clan, Member)) return Error(21, "not a member of the clan");
                    var items = clan.Feed.AsEnumerable().Reverse().Skip(Page(q) * PageSize).Take(PageSize).Select(f => f.DeepClone()).ToArray();
                    if (Page(q) == 0 && clan.Feed.Count > 0) me.LastRead = (long)clan.Feed[clan.Feed.Count - 1]["id"];
                    return new JsonObject { ["items"] = new JsonArray(items) };
                case "feed/send":
                    if (!IsMember(me)) return Error(22, "not a member of a clan");
                    Post(clans[me.ClanId], "message", me.Id, Str(q, "text"));
                    return Success(true);

                case "members/promote":
                case "members/demote":
                case "members/kick":
                    clan = ClanOf(q);
                    Player target = Get(Str(q, "target_id"));
                    if (clan == null || !IsIn(me, clan, Moderator) || !IsIn(target, clan, None) || target.Role >= me.Role) return Success(false);
                    if (path == "members/kick") { Post(clan, "kick", target.Id, me.Id); Quit(target, clan, Kicked, me.Id); }
                    else if (path == "members/promote" && target.Role < Moderator) { target.Role++; Post(clan, "promote", target.Id, me.Id); }
                    else if (path == "members/demote" && target.Role == Moderator) { target.Role = Member; Post(clan, "demote", target.Id, me.Id); }
                    return Success(true);
                case "users/get":
                    target = Get(Str(q, "target_id"));
                    return new JsonObject
                    {
                        ["status"] = target.Status, ["user"] = target.Status == InClan ? UserJson(target) : null,
                        ["kicker_id"] = target.KickerId, ["clan_title"] = target.LastClanTitle, ["clan_icon"] = target.LastClanIcon?.DeepClone()
                    };
                case "users/main":
                    var feed = me.Status == InClan ? clans[me.ClanId].Feed : new List<JsonObject>();
                    return new JsonObject
                    {
                        ["last_entry"] = feed.Count > 0 ? (long)feed[feed.Count - 1]["id"] : 0,
                        ["unread"] = (bool)q["with_unread"] && IsMember(me) ? feed.Count(f => (long)f["id"] > me.LastRead) : 0
                    };
            }
            return null;
        }

        Player Get(string id)
        {
            id = id ?? "";
            if (!players.TryGetValue(id, out var player)) players[id] = player = new Player { Id = id };
            return player;
        }

        Clan ClanOf(JsonObject q) => clans.TryGetValue(Str(q, "clan_id") ?? "", out var clan) ? clan : null;

        IEnumerable<Player> Members(Clan clan) => players.Values.Where(p => p.Status == InClan && p.ClanId == clan.Id);

        static bool IsIn(Player p, Clan clan, int role) => p.Status == InClan && p.ClanId == clan.Id && p.Role >= role;

        bool IsMember(Player p) => p != null && p.Status == InClan && p.Role >= Member && clans.ContainsKey(p.ClanId);

        long Score(Clan clan) => Members(clan).Where(m => m.Role >= Member).Sum(m => m.Score);

        long Average(Clan clan) => Score(clan) / Math.Max(1, Members(clan).Count(m => m.Role >= Member));

        static int Page(JsonObject q) => Math.Max((int?)q["page"] ?? 0, 1) - 1;

        static string Str(JsonObject q, string key) => q[key] is JsonValue v && v.TryGetValue(out string s) ? s : null;

        static JsonObject Success(bool success) => new JsonObject { ["success"] = success };

        static JsonObject Error(long code, string message) => new JsonObject { ["error"] = code, ["message"] = message };

        static JsonObject SetProfile(Player p, JsonObject q)
        {
            p.Nickname = Str(q, "nickname");
            p.Icon = Str(q, "icon");
            p.Country = Str(q, "country");
            return Success(true);
        }

        static void Edit(Clan clan, JsonObject q)
        {
            clan.Title = Str(q, "title");
            clan.Icon = q["icon"]?.DeepClone();
            clan.Country = Str(q, "country");
            clan.Open = (bool?)q["open"] ?? false;
        }

        void Enter(Player p, Clan clan, int role)
        {
            p.Status = InClan;
            p.ClanId = clan.Id;
            p.Role = role;
            p.KickerId = null;
            p.LastRead = clan.Feed.Count > 0 ? (long)clan.Feed[clan.Feed.Count - 1]["id"] : 0;
        }

        static void Quit(Player p, Clan clan, int status, string kickerId)
        {
            p.Status = status;
            p.KickerId = kickerId;
            p.LastClanTitle = clan.Title;
            p.LastClanIcon = clan.Icon?.DeepClone();
            p.ClanId = null;
            p.Role = None;
        }

        void Disband(Clan clan, Player admin)
        {
            foreach (var member in Members(clan).ToList()) Quit(member, clan, Disbanded, admin.Id);
            clans.Remove(clan.Id);
        }

        void Post(Clan clan, string type, string playerId, string text)
        {
            clan.Feed.Add(new JsonObject
            {
                ["id"] = ++sequence, ["type"] = type, ["player_id"] = playerId, ["text"] = text,
                ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
            });
        }

        JsonObject UserJson(Player p) => new JsonObject
        {
            ["id"] = p.Id, ["clan_id"] = p.ClanId, ["role"] = p.Role, ["score"] = p.Score, ["pushes"] = p.Pushes
        };

        JsonObject ClanJson(Clan clan) => new JsonObject
        {
            ["id"] = clan.Id, ["title"] = clan.Title, ["icon"] = clan.Icon?.DeepClone(), ["country"] = clan.Country,
            ["open"] = clan.Open, ["score"] = Score(clan),
            ["users"] = new JsonArray(Members(clan).Select(m => (JsonNode)UserJson(m)).ToArray())
        };

        JsonObject Top(List<Clan> ranked, string ownId, int page)
        {
            int index = ranked.FindIndex(c => c.Id == ownId);
            int skip = (Math.Max(page, 1) - 1) * PageSize;
            return new JsonObject
            {
                ["clans"] = new JsonArray(ranked.Skip(skip).Take(PageSize).Select(c => (JsonNode)ClanJson(c)).ToArray()),
                ["own_clan"] = index >= 0 ? ClanJson(ranked[index]) : null,
                ["own_place"] = index + 1
            };
        }
    }
}
