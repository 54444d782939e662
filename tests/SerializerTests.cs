/*
 * Round-trips the profile and sync command types through CommandsSerializer and compares what
 * comes back member by member. RoundTrip writes a value with one serializer to a memory stream,
 * rewinds it and reads it back with a new serializer as the declared type. AssertSame walks public
 * instance properties and fields recursively. Primitives, strings, DateTime, Guid and decimal are
 * compared as leaves, dictionaries by key and lists by position. A failure names the member path,
 * such as "user.UserStatsProto.Attack". The fixtures fill members with distinct non-default
 * values, so a member lost or mixed up on the way shows as a mismatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameCenter.Client.Commands;
using Xunit;

namespace Tests
{
    // J64: the sync contracts go through CommandsSerializer and come back equal.
    public class SerializerTests
    {
        static T RoundTrip<T>(T value)
        {
            using (var ms = new MemoryStream())
            {
                new CommandsSerializer().Serialize(ms, value);
                // Rewind: otherwise Deserialize would start reading at the end of the written
                // bytes.
                ms.Position = 0;
                // A separate serializer instance reads, so the result rests only on the bytes;
                // typeof(T) tells it which contract to build.
                return (T)new CommandsSerializer().Deserialize(ms, null, typeof(T));
            }
        }

        // Compares every public property and field, walking into lists, maps and messages.
        static void AssertSame(object expected, object actual, string path)
        {
            // Both null passes; exactly one null fails with the path as the message.
            if (expected == null || actual == null) { Assert.True(expected == actual, path); return; }
            var type = expected.GetType();
            if (type.IsPrimitive || expected is string || expected is DateTime || expected is Guid || expected is decimal)
            {
                // Equals on boxed values also needs the same type, so a field that came back as
                // int where a short went in would fail here.
                Assert.True(expected.Equals(actual), path + ": " + expected + " != " + actual);
                return;
            }
            if (expected is IDictionary)
            {
                var e = (IDictionary)expected; var a = (IDictionary)actual;
                // Counts are compared first, so extra keys in actual fail; a key missing from
                // actual reads as null through IDictionary's indexer and then fails the null
                // check.
                Assert.True(e.Count == a.Count, path + ".Count");
                foreach (DictionaryEntry entry in e) AssertSame(entry.Value, a[entry.Key], path + "[" + entry.Key + "]");
                return;
            }
            if (expected is IList)
            {
                var e = (IList)expected; var a = (IList)actual;
                Assert.True(e.Count == a.Count, path + ".Count");
                // Compared by index, so element order must survive the round trip.
                for (int i = 0; i < e.Count; i++) AssertSame(e[i], a[i], path + "[" + i + "]");
                return;
            }
            // Any other type is treated as a message: its public properties, then its public
            // fields, are compared, and each name is added to the path.
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                AssertSame(p.GetValue(expected), p.GetValue(actual), path + "." + p.Name);
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                AssertSame(f.GetValue(expected), f.GetValue(actual), path + "." + f.Name);
        }

        static SaveGameStats Stats(bool ai, short goals)
        {
            // Goals holds the given value and 88, so a list of two goals is encoded; the two sides
            // get different first goals (12 and 80), so swapped player stats would not compare
            // equal.
            return new SaveGameStats
            {
                IsAi = ai, Goals = new List<short> { goals, 88 }, Shots = 7, Passes = 21, TacklesSuccess = 4,
                TacklesFail = 2, TacklesLostBall = 3, BallOwnedTime = 51.5, DefenceTime = 40.25, AttackTime = 60.75,
                SpecialMovesUsed = new List<string> { "move-a" }, BoostersUsed = new List<string> { "boost-a", "boost-b" },
                SpecialShotsUsed = new List<string> { "shot-a" }
            };
        }

        [Fact]
        public void ProfileComesBackEqual()
        {
            // The profile includes negative numbers (IconColor -3, skill-2 at -1), an Id above the
            // uint range, a false flag and a nested campaign, so sign, width, false entries and
            // nesting all have to survive.
            var user = new GetUserResponse
            {
                Id = 9000000001UL, Email = "guest@example.org", UserId = "Guest", CreatedAt = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc),
                TeamName = "Guest United", TeamDescription = "Local", IconId = 12, IconColor = -3, Tokens = 123456, Xp = 789,
                Level = 7, FootyCount = 2, UserName = "Guest", TotalPlayTime = 321, PremiumTokens = 5,
                InventoryItems = new Dictionary<string, short> { { "kit-1", 1 }, { "boost-1", 3 } },
                EquippedItems = new Dictionary<string, short> { { "kit-1", 1 } },
                Abilities = new Dictionary<string, short> { { "ability-1", 2 } },
                Skills = new Dictionary<string, short> { { "skill-1", 4 }, { "skill-2", -1 } },
                Campaigns = new Dictionary<string, CampaignProto>
                {
                    { "camp-1", new CampaignProto { PlayCount = 3, SubObjectives = new List<string> { "obj-1", "obj-2" } } }
                },
                UserFlags = new Dictionary<string, bool> { { "TutorialP1Complete", true }, { "AdsOff", false } },
                UserStatsProto = new UserStatsProto
                {
                    Defence = 1, Movement = 2, Attack = 3, Passing = 4, DefenceCalculated = 5, MovementCalculated = 6,
                    AttackCalculated = 7, PassingCalculated = 8, DefencePercent = 9, MovementPercent = 10, AttackPercent = 11,
                    PassingPercent = 12, SubStatTackleAttack = 13, SubStatTackleDefend = 14, SubStatSaveChance = 15,
                    SubStatScoreChance = 16, SubStatMoveSpeed = 17.5f, SubStatPassSuccessChance = 18.25f
                },
                Achievements = new UserAchievementsProto
                {
                    NumberOfGoals = 1, NumberOfTackles = 2, NumberOfPasses = 3, NumberOfGamesWon = 4, NumberOfBoostersUsed = 5,
                    NumberOfMovesUsed = 6, AmountOfMoneySpent = 7, TotalGamesPlayed = 8
                }
            };
            AssertSame(user, RoundTrip(user), "user");
        }

        [Fact]
        public void MatchStatsComeBackEqual()
        {
            var entry = new GameStatsEntryCommand
            {
                UserId = "Guest", CampaignId = Guid.NewGuid(), PlayerOneStats = Stats(false, 12), PlayerTwoStats = Stats(true, 80)
            };
            AssertSame(entry, RoundTrip(entry), "entry");
        }

        [Fact]
        public void SaveCommandComesBackEqual()
        {
            var save = new SaveCampaignsCommand
            {
                Email = "guest@example.org", Username = "Guest",
                Campaigns = new Dictionary<string, CampaignProto> { { "c", new CampaignProto { PlayCount = 1, SubObjectives = new List<string> { "x" } } } }
            };
            AssertSame(save, RoundTrip(save), "save");
        }

        // A fetched profile's tokens and XP (uint) save back whole, past 65535 too.
        [Fact]
        public void CoreSaveKeepsTheFetchedTokensAndXp()
        {
            // Both values are over 16 bits: cut to 16 bits, 123456 would read back as 57920 and
            // 70000 as 4464.
            var profile = new GetUserResponse { Tokens = 123456, Xp = 70000 };
            var save = new SaveCoreUserCommand
            {
                Email = "guest@example.org", UserId = "Guest", TeamName = "Guest United", Tokens = profile.Tokens, Xp = profile.Xp,
                Level = 7, FootyCount = 2, UserFlags = new Dictionary<string, bool> { { "TutorialP1Complete", true } }
            };
            SaveCoreUserCommand back = RoundTrip(save);
            Assert.Equal(123456u, back.Tokens);
            Assert.Equal(70000u, back.Xp);
            // The full comparison then covers the remaining members of the command.
            AssertSame(save, back, "save");
        }
    }
}
