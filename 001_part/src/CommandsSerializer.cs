/*
 * Maps a fixed set of command, response and nested record types to the protobuf wire format
 * through protobuf-net's TypeModel hooks. GetKeyImpl turns a Type into its index in knownTypes,
 * and Serialize and Deserialize switch on that index to call the matching static Write or Read
 * overload. Each Write emits fields in ascending field-number order, usually leaving out null
 * references and zero numbers, and opens a length-prefixed sub-item for every nested message or
 * dictionary entry. Each Read loops over field headers until the current message ends, fills a new
 * or supplied instance, and skips unknown fields. The only shared state is the static type table.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using GameCenter.Client.Commands;


/// <summary>
/// protobuf-net asks GetKeyImpl for a type's key once, then hands that same key to Serialize or
/// Deserialize, so the three overrides must agree on the number given to every type. All the Write
/// and Read overloads are static and keep nothing between calls; the ProtoWriter or ProtoReader
/// passed in carries all position and nesting state.
/// </summary>
public sealed class CommandsSerializer : TypeModel
{
    /// <summary>
    /// The position in this array is each type's key: SaveCoreUserCommand is 0, UserStatsProto is
    /// 12 and CampaignProto is 18. Serialize and Deserialize switch on these same numbers.
    /// Inserting, removing or reordering an entry shifts every later key, and both switches must
    /// then change to match. The three KeyValuePair entries let a dictionary entry be handled as
    /// its own two-field message.
    /// </summary>
    private static readonly System.Type[] knownTypes = new System.Type[]
    {
        typeof(SaveCoreUserCommand),
        typeof(SaveCampaignsCommand),
        typeof(SaveSkillsCommand),
        typeof(SaveStoreItemsCommand),
        typeof(GetUserCommand),
        typeof(GetUserResponse),
        typeof(SaveStoreItemsResponse),
        typeof(SaveSkillsResponse),
        typeof(SaveCoreUserResponse),
        typeof(SaveCampaignsResponse),
        typeof(GameStatsEntryCommand),
        typeof(GameStatsEntryResponse),
        typeof(UserStatsProto),
        typeof(System.Collections.Generic.KeyValuePair<string, bool>),
        typeof(System.Collections.Generic.KeyValuePair<string, GameCenter.Client.Commands.CampaignProto>),
        typeof(System.Collections.Generic.KeyValuePair<string, short>),
        typeof(UserAchievementsProto),
        typeof(SaveGameStats),
        typeof(CampaignProto)
    };
    /// <summary>
    /// Emits fields 1 through 13 in order. Strings and the nested stats are left out when null and
    /// the numeric fields when zero. A reader treats an absent field as "keep what the instance
    /// has", so a zero here never resets a nonzero value on an object being merged into. Each flag
    /// in UserFlags becomes its own field-13 entry rather than one block.
    /// </summary>
    private static void Write(SaveCoreUserCommand value, ProtoWriter dest)
    {
        // This is an exact type match, so an instance of a subclass is refused with an exception
        // instead of being written as its base type. The test calls GetType on value, so a
        // non-null object is required. The nested-message writers below check for null before they
        // call here.
        if (value.GetType() != typeof(SaveCoreUserCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveCoreUserCommand), value.GetType());
        }
        string tmpEmail;
        tmpEmail = value.Email;
        if (tmpEmail != null)
        {
            // Field 1 goes out length-delimited. Its header byte is (1 << 3) | 2 = 0x0A, followed
            // by the UTF-8 byte count and then the bytes. An empty string is not null, so it is
            // still sent, as 0x0A 0x00, and it replaces the reader's value.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpEmail, dest);
        }
        string tmpUserId;
        tmpUserId = value.UserId;
        if (tmpUserId != null)
        {
            // UserId uses header (2 << 3) | 2 = 0x12. The reader matches on the field number
            // alone, so these numbers must stay in step with the cases in
            // Read(SaveCoreUserCommand).
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmpUserId, dest);
        }
        string tmpTeamName;
        tmpTeamName = value.TeamName;
        if (tmpTeamName != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(tmpTeamName, dest);
        }
        string tmpTeamDescription;
        tmpTeamDescription = value.TeamDescription;
        if (tmpTeamDescription != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(tmpTeamDescription, dest);
        }
        short tmpIconId;
        tmpIconId = value.IconId;
        // An IconId of 0 is not sent at all. Any other value goes out as a varint after header (5
        // << 3) | 0 = 0x28. A positive value such as 12 needs one data byte. A negative short is
        // widened to a signed 32-bit varint, which the protobuf format sign-extends to ten bytes.
        if (tmpIconId != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpIconId, dest);
        }
        short tmpIconColor;
        tmpIconColor = value.IconColor;
        if (tmpIconColor != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpIconColor, dest);
        }
        uint tmpTokens;
        tmpTokens = value.Tokens;
        // Tokens and Xp are uint, as in the reply; Level and FootyCount are ushort here, so this
        // command can carry at most 65535 for each of those two.
        if (tmpTokens != 0)
        {
            // Worked size: Tokens = 300 is written as header 0x38, then 0xAC 0x02, three bytes in
            // all. The low seven bits (0x2C) carry the continuation bit, and 300 >> 7 = 2 follows.
            // Any value under 128 needs a single data byte.
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteUInt32(tmpTokens, dest);
        }
        uint tmpXp;
        tmpXp = value.Xp;
        if (tmpXp != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteUInt32(tmpXp, dest);
        }
        ushort tmpLevel;
        tmpLevel = value.Level;
        // Level is a varint under header 0x48. The zero test means a level of 0 cannot be sent to
        // overwrite a higher level that a receiver already holds.
        if (tmpLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteUInt16(tmpLevel, dest);
        }
        ushort tmpFootyCount;
        tmpFootyCount = value.FootyCount;
        if (tmpFootyCount != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteUInt16(tmpFootyCount, dest);
        }
        string tmpUserName;
        tmpUserName = value.UserName;
        if (tmpUserName != null)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
            ProtoWriter.WriteString(tmpUserName, dest);
        }
        UserStatsProto tmpUserStats;
        tmpUserStats = value.UserStats;
        // The stats object is written as a length-prefixed sub-message. StartSubItem opens it,
        // Write(UserStatsProto) fills the body, and EndSubItem closes it and settles the length
        // prefix; each StartSubItem must be matched by its EndSubItem on the same writer. A stats
        // object whose values are all zero still produces the header and a zero length, which
        // differs on the wire from a null one.
        if (tmpUserStats != null)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
            SubItemToken tmpUserStats_token = ProtoWriter.StartSubItem(tmpUserStats, dest);
            Write(tmpUserStats, dest);
            ProtoWriter.EndSubItem(tmpUserStats_token, dest);
        }
        Dictionary<string, bool> tmpUserFlags;
        tmpUserFlags = value.UserFlags;
        // A dictionary has no wire form of its own. Each entry becomes a separate field-13
        // sub-message holding the key as field 1 and the value as field 2, written by the
        // KeyValuePair<string, bool> overload. Entries go out in whatever order the Dictionary
        // enumerator yields. An empty dictionary writes nothing, so on the wire it looks the same
        // as null.
        if (tmpUserFlags != null)
        {
            // The using block disposes the struct enumerator. If the dictionary is changed while
            // this loop runs, MoveNext throws InvalidOperationException, so UserFlags must not be
            // edited while the message is being written.
            using (Dictionary<string, bool>.Enumerator en = tmpUserFlags.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, bool> tmpUserFlags_item = en.Current;
                    ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
                    // Null is passed as the owning object because each entry is a struct copy, not
                    // a class instance. The class-typed sub-messages such as UserStats pass the
                    // object itself.
                    SubItemToken tmpUserFlags_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpUserFlags_item, dest);
                    ProtoWriter.EndSubItem(tmpUserFlags_token, dest);
                }
            }
        }
    }
    /// <summary>
    /// Reads headers until ReadFieldHeader returns 0, which happens at the end of the input or at
    /// the end of the enclosing sub-message. The instance argument is either an existing object to
    /// merge into or null, in which case an object is created on the first field. Fields may arrive
    /// in any order. A repeated scalar field overwrites the earlier value, so the last one wins.
    /// </summary>
    private static SaveCoreUserCommand Read(SaveCoreUserCommand instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    // Every case repeats this guard so the object exists before the first
                    // assignment, whichever field comes first. NoteObject registers the new
                    // instance with the reader straight after construction, before any of its
                    // fields are read.
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpEmailvalue = source.ReadString();
                    if (tmpEmailvalue != null)
                    {
                        instance.Email = tmpEmailvalue;
                    }
                    // In this switch, continue goes straight back to the while condition to read
                    // the next header. A break here would have the same effect, because nothing
                    // follows the switch inside the loop.
                    continue;
                case 2:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpUserIdvalue = source.ReadString();
                    if (tmpUserIdvalue != null)
                    {
                        instance.UserId = tmpUserIdvalue;
                    }
                    continue;
                case 3:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpTeamNamevalue = source.ReadString();
                    if (tmpTeamNamevalue != null)
                    {
                        instance.TeamName = tmpTeamNamevalue;
                    }
                    continue;
                case 4:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpTeamDescriptionvalue = source.ReadString();
                    if (tmpTeamDescriptionvalue != null)
                    {
                        instance.TeamDescription = tmpTeamDescriptionvalue;
                    }
                    continue;
                case 5:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    // Write never sends an IconId of 0, so here an absent field 5 simply leaves
                    // the current value. For example, a supplied instance with IconId 7 still has
                    // 7 after reading a message whose sender had IconId 0.
                    instance.IconId = source.ReadInt16();
                    continue;
                case 6:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    instance.IconColor = source.ReadInt16();
                    continue;
                case 7:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    // ReadUInt32 decodes the varint back to a uint. With the bytes from the
                    // example in Write, 0xAC 0x02 gives 300 again.
                    instance.Tokens = source.ReadUInt32();
                    continue;
                case 8:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    instance.Xp = source.ReadUInt32();
                    continue;
                case 9:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    instance.Level = source.ReadUInt16();
                    continue;
                case 10:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    instance.FootyCount = source.ReadUInt16();
                    continue;
                case 11:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpUserNamevalue = source.ReadString();
                    if (tmpUserNamevalue != null)
                    {
                        instance.UserName = tmpUserNamevalue;
                    }
                    continue;
                case 12:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    // The current UserStats is passed into Read, so a second field-12 block merges
                    // into the same object instead of replacing it. If UserStats was null, Read
                    // creates one. The sub-item token bounds the inner read, so its
                    // ReadFieldHeader returns 0 at the end of the nested bytes instead of running
                    // on into field 13.
                    UserStatsProto tmpUserStatsinstance = instance.UserStats;
                    SubItemToken tmpUserStats_token = ProtoReader.StartSubItem(source);
                    UserStatsProto tmpUserStatsisdone = Read(tmpUserStatsinstance, source);
                    ProtoReader.EndSubItem(tmpUserStats_token, source);
                    // Read(UserStatsProto) never returns null, because it creates an object even
                    // for an empty sub-message. This assignment therefore always runs, and when
                    // merging it stores back the same reference.
                    if (tmpUserStatsisdone != null)
                    {
                        instance.UserStats = tmpUserStatsisdone;
                    }
                    continue;
                case 13:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    // The current dictionary is saved in _lvalue. If it was null, a new one is
                    // built and assigned after the loop. If it already existed, entries are added
                    // to it in place and the property is left alone; the reference comparison
                    // below detects that case.
                    Dictionary<string, bool> tmpUserFlagsinstance = instance.UserFlags;
                    Dictionary<string, bool> tmpUserFlags_lvalue = tmpUserFlagsinstance;
                    if (tmpUserFlagsinstance == null)
                    {
                        tmpUserFlagsinstance = new Dictionary<string, bool>();
                    }
                    // Field number 13 is remembered so the do-while can keep consuming consecutive
                    // field-13 entries. TryReadFieldHeader takes the next header only if it
                    // carries this number, and otherwise leaves it for the outer loop. Entries
                    // separated by another field come back into this case later, find UserFlags
                    // already set, and append to it.
                    int tmpUserFlags_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpUserFlags_token = ProtoReader.StartSubItem(source);
                        // Each entry is read starting from a default pair, so a key or value
                        // missing inside the entry comes back as null or false. Adding through
                        // ICollection calls Dictionary's Add. It throws ArgumentException when the
                        // key is already present, either twice in one message or already in a
                        // supplied dictionary, and ArgumentNullException for a null key.
                        KeyValuePair<string, bool> tmpUserFlagsisdone_item = Read(default(KeyValuePair<string, bool>), source);
                        ProtoReader.EndSubItem(tmpUserFlags_token, source);
                        ((ICollection<KeyValuePair<string, bool>>)tmpUserFlagsinstance).Add(tmpUserFlagsisdone_item);
                    } while (source.TryReadFieldHeader(tmpUserFlags_fieldNumber));
                    // This compares references, not contents. The same object means the caller's
                    // dictionary was filled in place and needs no reassignment. Worked: UserFlags
                    // null gives _lvalue null; the new dictionary differs, so it is assigned.
                    // UserFlags already holding 2 entries gains the new ones in place, and this
                    // yields null.
                    Dictionary<string, bool> tmpUserFlagsisdone = (object)tmpUserFlags_lvalue == (object)tmpUserFlagsinstance ? null : tmpUserFlagsinstance;
                    if (tmpUserFlagsisdone != null)
                    {
                        instance.UserFlags = tmpUserFlagsisdone;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
                    // Unknown field numbers are stepped over with SkipField, which uses the
                    // header's wire type to find the end of the value. The instance is still
                    // created, so a message that carries only unknown fields reads back as an
                    // empty object rather than null.
                    source.SkipField();
                    continue;
            }
        }
        // Reached with a null instance only when the input had no fields. An empty message still
        // yields a new object, so callers never get null from this method.
        if (instance == null) { instance = new SaveCoreUserCommand(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Writes the sender's Email and Username as fields 1 and 2, then every campaign as a field-3
    /// entry whose value is a nested CampaignProto. Each entry nests twice: the entry sub-message,
    /// then a second sub-message inside it for the campaign.
    /// </summary>
    private static void Write(SaveCampaignsCommand value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveCampaignsCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveCampaignsCommand), value.GetType());
        }
        string tmpEmail;
        tmpEmail = value.Email;
        if (tmpEmail != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpEmail, dest);
        }
        string tmpUsername;
        tmpUsername = value.Username;
        if (tmpUsername != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmpUsername, dest);
        }
        Dictionary<string, CampaignProto> tmpCampaigns;
        tmpCampaigns = value.Campaigns;
        if (tmpCampaigns != null)
        {
            // A null CampaignProto value leaves field 2 out of its entry. Reading that entry back
            // yields a pair whose value is null, which is then stored in the dictionary under its
            // key.
            using (Dictionary<string, CampaignProto>.Enumerator en = tmpCampaigns.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, CampaignProto> tmpCampaigns_item = en.Current;
                    ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                    SubItemToken tmpCampaigns_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpCampaigns_item, dest);
                    ProtoWriter.EndSubItem(tmpCampaigns_token, dest);
                }
            }
        }
    }
    /// <summary>
    /// Has the same loop shape as the other command readers. The object is created on the first
    /// field, strings are stored when non-null, field-3 entries are collected into Campaigns, and
    /// unknown fields are skipped.
    /// </summary>
    private static SaveCampaignsCommand Read(SaveCampaignsCommand instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveCampaignsCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpEmailvalue = source.ReadString();
                    if (tmpEmailvalue != null)
                    {
                        instance.Email = tmpEmailvalue;
                    }
                    continue;
                case 2:
                    if (instance == null) { instance = new SaveCampaignsCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpUsernamevalue = source.ReadString();
                    if (tmpUsernamevalue != null)
                    {
                        instance.Username = tmpUsernamevalue;
                    }
                    continue;
                case 3:
                    if (instance == null) { instance = new SaveCampaignsCommand(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, CampaignProto> tmpCampaignsinstance = instance.Campaigns;
                    Dictionary<string, CampaignProto> tmpCampaigns_lvalue = tmpCampaignsinstance;
                    if (tmpCampaignsinstance == null)
                    {
                        tmpCampaignsinstance = new Dictionary<string, CampaignProto>();
                    }
                    int tmpCampaigns_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpCampaigns_token = ProtoReader.StartSubItem(source);
                        // Starting from a default pair means each campaign object is built fresh
                        // by the entry reader. It never merges into a campaign already held under
                        // the same key; a key that is already present makes the Add below throw.
                        KeyValuePair<string, CampaignProto> tmpCampaignsisdone_item = Read(default(KeyValuePair<string, CampaignProto>), source);
                        ProtoReader.EndSubItem(tmpCampaigns_token, source);
                        ((ICollection<KeyValuePair<string, CampaignProto>>)tmpCampaignsinstance).Add(tmpCampaignsisdone_item);
                    } while (source.TryReadFieldHeader(tmpCampaigns_fieldNumber));
                    // Campaigns is reassigned only when it started out null. A Campaigns
                    // dictionary that already existed on the instance keeps its identity and ends
                    // up with old and new entries side by side.
                    Dictionary<string, CampaignProto> tmpCampaignsisdone = (object)tmpCampaigns_lvalue == (object)tmpCampaignsinstance ? null : tmpCampaignsinstance;
                    if (tmpCampaignsisdone != null)
                    {
                        instance.Campaigns = tmpCampaignsisdone;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new SaveCampaignsCommand(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveCampaignsCommand(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Two dictionaries of the same type are written under different numbers: Abilities as field 3
    /// and Skills as field 4, both through the string-to-short entry writer. Swapping those numbers
    /// here without changing the reader would move entries into the other dictionary when the
    /// message is read.
    /// </summary>
    private static void Write(SaveSkillsCommand value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveSkillsCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveSkillsCommand), value.GetType());
        }
        string tmpEmail;
        tmpEmail = value.Email;
        if (tmpEmail != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpEmail, dest);
        }
        string tmpUsername;
        tmpUsername = value.Username;
        if (tmpUsername != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmpUsername, dest);
        }
        Dictionary<string, short> tmpAbilities;
        tmpAbilities = value.Abilities;
        if (tmpAbilities != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpAbilities.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpAbilities_item = en.Current;
                    // The header is (3 << 3) | 2 = 0x1A for every ability entry, repeated once per
                    // entry, followed by that entry's length and its key and value fields.
                    ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                    SubItemToken tmpAbilities_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpAbilities_item, dest);
                    ProtoWriter.EndSubItem(tmpAbilities_token, dest);
                }
            }
        }
        Dictionary<string, short> tmpSkills;
        tmpSkills = value.Skills;
        if (tmpSkills != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpSkills.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpSkills_item = en.Current;
                    // Skills entries use header 0x22. They always come after all the ability
                    // entries, but the reader does not depend on that order.
                    ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                    SubItemToken tmpSkills_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpSkills_item, dest);
                    ProtoWriter.EndSubItem(tmpSkills_token, dest);
                }
            }
        }
    }
    /// <summary>
    /// Mirrors the writer: field-3 entries go into Abilities and field-4 entries into Skills. Each
    /// dictionary uses the same collect-then-compare pattern as the other dictionaries in this
    /// class.
    /// </summary>
    private static SaveSkillsCommand Read(SaveSkillsCommand instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveSkillsCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpEmailvalue = source.ReadString();
                    if (tmpEmailvalue != null)
                    {
                        instance.Email = tmpEmailvalue;
                    }
                    continue;
                case 2:
                    if (instance == null) { instance = new SaveSkillsCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpUsernamevalue = source.ReadString();
                    if (tmpUsernamevalue != null)
                    {
                        instance.Username = tmpUsernamevalue;
                    }
                    continue;
                case 3:
                    if (instance == null) { instance = new SaveSkillsCommand(); ProtoReader.NoteObject(instance, source); }
                    // Abilities and Skills are built separately. An entry with the same key may
                    // sit in both dictionaries without conflict; only a repeat within one
                    // dictionary makes Add throw.
                    Dictionary<string, short> tmpAbilitiesinstance = instance.Abilities;
                    Dictionary<string, short> tmpAbilities_lvalue = tmpAbilitiesinstance;
                    if (tmpAbilitiesinstance == null)
                    {
                        tmpAbilitiesinstance = new Dictionary<string, short>();
                    }
                    int tmpAbilities_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpAbilities_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpAbilitiesisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpAbilities_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpAbilitiesinstance).Add(tmpAbilitiesisdone_item);
                    } while (source.TryReadFieldHeader(tmpAbilities_fieldNumber));
                    Dictionary<string, short> tmpAbilitiesisdone = (object)tmpAbilities_lvalue == (object)tmpAbilitiesinstance ? null : tmpAbilitiesinstance;
                    if (tmpAbilitiesisdone != null)
                    {
                        instance.Abilities = tmpAbilitiesisdone;
                    }
                    continue;
                case 4:
                    if (instance == null) { instance = new SaveSkillsCommand(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, short> tmpSkillsinstance = instance.Skills;
                    Dictionary<string, short> tmpSkills_lvalue = tmpSkillsinstance;
                    if (tmpSkillsinstance == null)
                    {
                        tmpSkillsinstance = new Dictionary<string, short>();
                    }
                    int tmpSkills_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpSkills_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpSkillsisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpSkills_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpSkillsinstance).Add(tmpSkillsisdone_item);
                    } while (source.TryReadFieldHeader(tmpSkills_fieldNumber));
                    Dictionary<string, short> tmpSkillsisdone = (object)tmpSkills_lvalue == (object)tmpSkillsinstance ? null : tmpSkillsinstance;
                    if (tmpSkillsisdone != null)
                    {
                        instance.Skills = tmpSkillsisdone;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new SaveSkillsCommand(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveSkillsCommand(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// InventoryItems is field 3 and EquippedItems is field 4. The same two dictionaries appear in
    /// GetUserResponse as fields 13 and 14, so field numbers belong to each message and cannot be
    /// copied from one to the other.
    /// </summary>
    private static void Write(SaveStoreItemsCommand value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveStoreItemsCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveStoreItemsCommand), value.GetType());
        }
        string tmpEmail;
        tmpEmail = value.Email;
        if (tmpEmail != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpEmail, dest);
        }
        string tmpUsername;
        tmpUsername = value.Username;
        if (tmpUsername != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmpUsername, dest);
        }
        Dictionary<string, short> tmpInventoryItems;
        tmpInventoryItems = value.InventoryItems;
        if (tmpInventoryItems != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpInventoryItems.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpInventoryItems_item = en.Current;
                    ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                    SubItemToken tmpInventoryItems_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpInventoryItems_item, dest);
                    ProtoWriter.EndSubItem(tmpInventoryItems_token, dest);
                }
            }
        }
        Dictionary<string, short> tmpEquippedItems;
        tmpEquippedItems = value.EquippedItems;
        if (tmpEquippedItems != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpEquippedItems.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpEquippedItems_item = en.Current;
                    ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                    SubItemToken tmpEquippedItems_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpEquippedItems_item, dest);
                    ProtoWriter.EndSubItem(tmpEquippedItems_token, dest);
                }
            }
        }
    }
    /// <summary>
    /// Fills InventoryItems from field 3 and EquippedItems from field 4. An entry's short value is
    /// always on the wire, so a count of 0 reads back as an entry with value 0 rather than a
    /// missing key.
    /// </summary>
    private static SaveStoreItemsCommand Read(SaveStoreItemsCommand instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveStoreItemsCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpEmailvalue = source.ReadString();
                    if (tmpEmailvalue != null)
                    {
                        instance.Email = tmpEmailvalue;
                    }
                    continue;
                case 2:
                    if (instance == null) { instance = new SaveStoreItemsCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpUsernamevalue = source.ReadString();
                    if (tmpUsernamevalue != null)
                    {
                        instance.Username = tmpUsernamevalue;
                    }
                    continue;
                case 3:
                    if (instance == null) { instance = new SaveStoreItemsCommand(); ProtoReader.NoteObject(instance, source); }
                    // If InventoryItems was already set on the instance, incoming items join the
                    // existing ones. An item that is present both there and in the message
                    // triggers the duplicate-key exception from Add.
                    Dictionary<string, short> tmpInventoryItemsinstance = instance.InventoryItems;
                    Dictionary<string, short> tmpInventoryItems_lvalue = tmpInventoryItemsinstance;
                    if (tmpInventoryItemsinstance == null)
                    {
                        tmpInventoryItemsinstance = new Dictionary<string, short>();
                    }
                    int tmpInventoryItems_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpInventoryItems_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpInventoryItemsisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpInventoryItems_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpInventoryItemsinstance).Add(tmpInventoryItemsisdone_item);
                    } while (source.TryReadFieldHeader(tmpInventoryItems_fieldNumber));
                    Dictionary<string, short> tmpInventoryItemsisdone = (object)tmpInventoryItems_lvalue == (object)tmpInventoryItemsinstance ? null : tmpInventoryItemsinstance;
                    if (tmpInventoryItemsisdone != null)
                    {
                        instance.InventoryItems = tmpInventoryItemsisdone;
                    }
                    continue;
                case 4:
                    if (instance == null) { instance = new SaveStoreItemsCommand(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, short> tmpEquippedItemsinstance = instance.EquippedItems;
                    Dictionary<string, short> tmpEquippedItems_lvalue = tmpEquippedItemsinstance;
                    if (tmpEquippedItemsinstance == null)
                    {
                        tmpEquippedItemsinstance = new Dictionary<string, short>();
                    }
                    int tmpEquippedItems_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpEquippedItems_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpEquippedItemsisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpEquippedItems_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpEquippedItemsinstance).Add(tmpEquippedItemsisdone_item);
                    } while (source.TryReadFieldHeader(tmpEquippedItems_fieldNumber));
                    Dictionary<string, short> tmpEquippedItemsisdone = (object)tmpEquippedItems_lvalue == (object)tmpEquippedItemsinstance ? null : tmpEquippedItemsinstance;
                    if (tmpEquippedItemsisdone != null)
                    {
                        instance.EquippedItems = tmpEquippedItemsisdone;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new SaveStoreItemsCommand(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveStoreItemsCommand(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Sends only the two identifying strings. With both null, the message has no bytes at all and
    /// reads back as an empty GetUserCommand.
    /// </summary>
    private static void Write(GetUserCommand value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(GetUserCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GetUserCommand), value.GetType());
        }
        string tmpEmail;
        tmpEmail = value.Email;
        if (tmpEmail != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpEmail, dest);
        }
        string tmpUserId;
        tmpUserId = value.UserId;
        if (tmpUserId != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmpUserId, dest);
        }
    }
    /// <summary>
    /// Email is field 1 and UserId is field 2, matching the writer. A message carrying only one of
    /// them leaves the other property as the new or supplied object already had it.
    /// </summary>
    private static GetUserCommand Read(GetUserCommand instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new GetUserCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpEmailvalue = source.ReadString();
                    if (tmpEmailvalue != null)
                    {
                        instance.Email = tmpEmailvalue;
                    }
                    continue;
                case 2:
                    if (instance == null) { instance = new GetUserCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpUserIdvalue = source.ReadString();
                    if (tmpUserIdvalue != null)
                    {
                        instance.UserId = tmpUserIdvalue;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new GetUserCommand(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new GetUserCommand(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// The largest message here, with fields 1 to 23, written in one pass in ascending field order.
    /// For the same data the output is the same bytes, apart from the order that dictionary
    /// enumeration gives. Scalars follow the leave-out-zero rule, except CreatedAt, which is always
    /// written.
    /// </summary>
    private static void Write(GetUserResponse value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(GetUserResponse))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GetUserResponse), value.GetType());
        }
        ulong tmpId;
        tmpId = value.Id;
        // An Id of 0 is left out. A ulong varint uses one byte per 7 bits, up to ten bytes. For
        // example, Id 1000 is written as header 0x08, then 0xE8 0x07.
        if (tmpId != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteUInt64(tmpId, dest);
        }
        string tmpEmail;
        tmpEmail = value.Email;
        if (tmpEmail != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(tmpEmail, dest);
        }
        string tmpUserId;
        tmpUserId = value.UserId;
        if (tmpUserId != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(tmpUserId, dest);
        }
        System.DateTime tmpCreatedAt;
        tmpCreatedAt = value.CreatedAt;
        // There is no default check here, so even default(DateTime) is written. BclHelpers encodes
        // the DateTime as its own small nested value under a length-delimited header.
        // BclHelpers.ReadDateTime in the reader's case 4 undoes it, so both sides must use these
        // helpers.
        ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
        BclHelpers.WriteDateTime(tmpCreatedAt, dest);
        string tmpTeamName;
        tmpTeamName = value.TeamName;
        if (tmpTeamName != null)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            ProtoWriter.WriteString(tmpTeamName, dest);
        }
        string tmpTeamDescription;
        tmpTeamDescription = value.TeamDescription;
        if (tmpTeamDescription != null)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            ProtoWriter.WriteString(tmpTeamDescription, dest);
        }
        short tmpIconId;
        tmpIconId = value.IconId;
        if (tmpIconId != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpIconId, dest);
        }
        short tmpIconColor;
        tmpIconColor = value.IconColor;
        if (tmpIconColor != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpIconColor, dest);
        }
        // Tokens and Xp are uint here as in SaveCoreUserCommand, so a fetched value saves back
        // whole.
        uint tmpTokens;
        tmpTokens = value.Tokens;
        if (tmpTokens != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteUInt32(tmpTokens, dest);
        }
        uint tmpXp;
        tmpXp = value.Xp;
        if (tmpXp != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteUInt32(tmpXp, dest);
        }
        ushort tmpLevel;
        tmpLevel = value.Level;
        if (tmpLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteUInt16(tmpLevel, dest);
        }
        ushort tmpFootyCount;
        tmpFootyCount = value.FootyCount;
        if (tmpFootyCount != 0)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
            ProtoWriter.WriteUInt16(tmpFootyCount, dest);
        }
        Dictionary<string, short> tmpInventoryItems;
        tmpInventoryItems = value.InventoryItems;
        if (tmpInventoryItems != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpInventoryItems.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpInventoryItems_item = en.Current;
                    // The item dictionaries follow the scalar fields as repeated entries numbered
                    // 13 to 17. Each entry is an independent sub-message, so a reader can collect
                    // them one at a time without knowing the total count in advance.
                    ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
                    SubItemToken tmpInventoryItems_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpInventoryItems_item, dest);
                    ProtoWriter.EndSubItem(tmpInventoryItems_token, dest);
                }
            }
        }
        Dictionary<string, short> tmpEquippedItems;
        tmpEquippedItems = value.EquippedItems;
        if (tmpEquippedItems != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpEquippedItems.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpEquippedItems_item = en.Current;
                    ProtoWriter.WriteFieldHeader(14, WireType.String, dest);
                    SubItemToken tmpEquippedItems_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpEquippedItems_item, dest);
                    ProtoWriter.EndSubItem(tmpEquippedItems_token, dest);
                }
            }
        }
        Dictionary<string, short> tmpAbilities;
        tmpAbilities = value.Abilities;
        if (tmpAbilities != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpAbilities.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpAbilities_item = en.Current;
                    ProtoWriter.WriteFieldHeader(15, WireType.String, dest);
                    SubItemToken tmpAbilities_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpAbilities_item, dest);
                    ProtoWriter.EndSubItem(tmpAbilities_token, dest);
                }
            }
        }
        Dictionary<string, short> tmpSkills;
        tmpSkills = value.Skills;
        if (tmpSkills != null)
        {
            using (Dictionary<string, short>.Enumerator en = tmpSkills.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, short> tmpSkills_item = en.Current;
                    ProtoWriter.WriteFieldHeader(16, WireType.String, dest);
                    SubItemToken tmpSkills_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpSkills_item, dest);
                    ProtoWriter.EndSubItem(tmpSkills_token, dest);
                }
            }
        }
        // Field 17 entries carry a key and a nested CampaignProto, so each campaign costs two
        // length prefixes: the entry's, then the campaign's inside it.
        Dictionary<string, CampaignProto> tmpCampaigns;
        tmpCampaigns = value.Campaigns;
        if (tmpCampaigns != null)
        {
            using (Dictionary<string, CampaignProto>.Enumerator en = tmpCampaigns.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, CampaignProto> tmpCampaigns_item = en.Current;
                    ProtoWriter.WriteFieldHeader(17, WireType.String, dest);
                    SubItemToken tmpCampaigns_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpCampaigns_item, dest);
                    ProtoWriter.EndSubItem(tmpCampaigns_token, dest);
                }
            }
        }
        string tmpUserName;
        tmpUserName = value.UserName;
        if (tmpUserName != null)
        {
            ProtoWriter.WriteFieldHeader(18, WireType.String, dest);
            ProtoWriter.WriteString(tmpUserName, dest);
        }
        // The same stats type that SaveCoreUserCommand sends as field 12 comes back here as field
        // 19; each message numbers its fields independently.
        UserStatsProto tmpUserStatsProto;
        tmpUserStatsProto = value.UserStatsProto;
        if (tmpUserStatsProto != null)
        {
            ProtoWriter.WriteFieldHeader(19, WireType.String, dest);
            SubItemToken tmpUserStatsProto_token = ProtoWriter.StartSubItem(tmpUserStatsProto, dest);
            Write(tmpUserStatsProto, dest);
            ProtoWriter.EndSubItem(tmpUserStatsProto_token, dest);
        }
        Dictionary<string, bool> tmpUserFlags;
        tmpUserFlags = value.UserFlags;
        if (tmpUserFlags != null)
        {
            using (Dictionary<string, bool>.Enumerator en = tmpUserFlags.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<string, bool> tmpUserFlags_item = en.Current;
                    // UserFlags is field 20 here but field 13 in SaveCoreUserCommand. Field 13 in
                    // this message holds inventory entries, so bytes from one message type cannot
                    // be read as the other.
                    ProtoWriter.WriteFieldHeader(20, WireType.String, dest);
                    SubItemToken tmpUserFlags_token = ProtoWriter.StartSubItem(null, dest);
                    Write(tmpUserFlags_item, dest);
                    ProtoWriter.EndSubItem(tmpUserFlags_token, dest);
                }
            }
        }
        // Achievements are nested as field 21, with eight int32 counters inside. Like the stats
        // block, it is left out when null. A present object whose counters are all zero still
        // writes its header and a zero length.
        UserAchievementsProto tmpAchievements;
        tmpAchievements = value.Achievements;
        if (tmpAchievements != null)
        {
            ProtoWriter.WriteFieldHeader(21, WireType.String, dest);
            SubItemToken tmpAchievements_token = ProtoWriter.StartSubItem(tmpAchievements, dest);
            Write(tmpAchievements, dest);
            ProtoWriter.EndSubItem(tmpAchievements_token, dest);
        }
        // Fields 22 and 23 come after the dictionaries and nested blocks. The reader matches on
        // number, not position, so their place in the byte stream does not affect decoding.
        uint tmpTotalPlayTime;
        tmpTotalPlayTime = value.TotalPlayTime;
        if (tmpTotalPlayTime != 0)
        {
            ProtoWriter.WriteFieldHeader(22, WireType.Variant, dest);
            ProtoWriter.WriteUInt32(tmpTotalPlayTime, dest);
        }
        uint tmpPremiumTokens;
        tmpPremiumTokens = value.PremiumTokens;
        if (tmpPremiumTokens != 0)
        {
            ProtoWriter.WriteFieldHeader(23, WireType.Variant, dest);
            ProtoWriter.WriteUInt32(tmpPremiumTokens, dest);
        }
    }
    /// <summary>
    /// Fills the response one field at a time, using the same case pattern as the command readers.
    /// Dictionaries build up across repeated or split entries, nested blocks merge into existing
    /// objects, and unknown numbers above 23 are skipped.
    /// </summary>
    private static GetUserResponse Read(GetUserResponse instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.Id = source.ReadUInt64();
                    continue;
                case 2:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    string tmpEmailvalue = source.ReadString();
                    if (tmpEmailvalue != null)
                    {
                        instance.Email = tmpEmailvalue;
                    }
                    continue;
                case 3:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    string tmpUserIdvalue = source.ReadString();
                    if (tmpUserIdvalue != null)
                    {
                        instance.UserId = tmpUserIdvalue;
                    }
                    continue;
                case 4:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    // CreatedAt is always present in output from the matching writer. If another
                    // sender leaves it out, the property keeps whatever value the new or supplied
                    // object already held.
                    instance.CreatedAt = BclHelpers.ReadDateTime(source);
                    continue;
                case 5:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    string tmpTeamNamevalue = source.ReadString();
                    if (tmpTeamNamevalue != null)
                    {
                        instance.TeamName = tmpTeamNamevalue;
                    }
                    continue;
                case 6:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    string tmpTeamDescriptionvalue = source.ReadString();
                    if (tmpTeamDescriptionvalue != null)
                    {
                        instance.TeamDescription = tmpTeamDescriptionvalue;
                    }
                    continue;
                case 7:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.IconId = source.ReadInt16();
                    continue;
                case 8:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.IconColor = source.ReadInt16();
                    continue;
                case 9:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.Tokens = source.ReadUInt32();
                    continue;
                case 10:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.Xp = source.ReadUInt32();
                    continue;
                case 11:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.Level = source.ReadUInt16();
                    continue;
                case 12:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.FootyCount = source.ReadUInt16();
                    continue;
                case 13:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, short> tmpInventoryItemsinstance = instance.InventoryItems;
                    Dictionary<string, short> tmpInventoryItems_lvalue = tmpInventoryItemsinstance;
                    if (tmpInventoryItemsinstance == null)
                    {
                        tmpInventoryItemsinstance = new Dictionary<string, short>();
                    }
                    // Field 13 here is inventory, not flags. The number kept for the do-while is
                    // read back from the reader rather than written as a literal, so the loop
                    // stops at the first header with a different number.
                    int tmpInventoryItems_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpInventoryItems_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpInventoryItemsisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpInventoryItems_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpInventoryItemsinstance).Add(tmpInventoryItemsisdone_item);
                    } while (source.TryReadFieldHeader(tmpInventoryItems_fieldNumber));
                    Dictionary<string, short> tmpInventoryItemsisdone = (object)tmpInventoryItems_lvalue == (object)tmpInventoryItemsinstance ? null : tmpInventoryItemsinstance;
                    if (tmpInventoryItemsisdone != null)
                    {
                        instance.InventoryItems = tmpInventoryItemsisdone;
                    }
                    continue;
                case 14:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, short> tmpEquippedItemsinstance = instance.EquippedItems;
                    Dictionary<string, short> tmpEquippedItems_lvalue = tmpEquippedItemsinstance;
                    if (tmpEquippedItemsinstance == null)
                    {
                        tmpEquippedItemsinstance = new Dictionary<string, short>();
                    }
                    int tmpEquippedItems_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpEquippedItems_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpEquippedItemsisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpEquippedItems_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpEquippedItemsinstance).Add(tmpEquippedItemsisdone_item);
                    } while (source.TryReadFieldHeader(tmpEquippedItems_fieldNumber));
                    Dictionary<string, short> tmpEquippedItemsisdone = (object)tmpEquippedItems_lvalue == (object)tmpEquippedItemsinstance ? null : tmpEquippedItemsinstance;
                    if (tmpEquippedItemsisdone != null)
                    {
                        instance.EquippedItems = tmpEquippedItemsisdone;
                    }
                    continue;
                case 15:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, short> tmpAbilitiesinstance = instance.Abilities;
                    Dictionary<string, short> tmpAbilities_lvalue = tmpAbilitiesinstance;
                    if (tmpAbilitiesinstance == null)
                    {
                        tmpAbilitiesinstance = new Dictionary<string, short>();
                    }
                    int tmpAbilities_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpAbilities_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpAbilitiesisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpAbilities_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpAbilitiesinstance).Add(tmpAbilitiesisdone_item);
                    } while (source.TryReadFieldHeader(tmpAbilities_fieldNumber));
                    Dictionary<string, short> tmpAbilitiesisdone = (object)tmpAbilities_lvalue == (object)tmpAbilitiesinstance ? null : tmpAbilitiesinstance;
                    if (tmpAbilitiesisdone != null)
                    {
                        instance.Abilities = tmpAbilitiesisdone;
                    }
                    continue;
                case 16:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, short> tmpSkillsinstance = instance.Skills;
                    Dictionary<string, short> tmpSkills_lvalue = tmpSkillsinstance;
                    if (tmpSkillsinstance == null)
                    {
                        tmpSkillsinstance = new Dictionary<string, short>();
                    }
                    int tmpSkills_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpSkills_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, short> tmpSkillsisdone_item = Read(default(KeyValuePair<string, short>), source);
                        ProtoReader.EndSubItem(tmpSkills_token, source);
                        ((ICollection<KeyValuePair<string, short>>)tmpSkillsinstance).Add(tmpSkillsisdone_item);
                    } while (source.TryReadFieldHeader(tmpSkills_fieldNumber));
                    Dictionary<string, short> tmpSkillsisdone = (object)tmpSkills_lvalue == (object)tmpSkillsinstance ? null : tmpSkillsinstance;
                    if (tmpSkillsisdone != null)
                    {
                        instance.Skills = tmpSkillsisdone;
                    }
                    continue;
                case 17:
                    // Campaign entries for this response go through the same entry reader as
                    // SaveCampaignsCommand, so a campaign keyed twice throws in the same way.
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, CampaignProto> tmpCampaignsinstance = instance.Campaigns;
                    Dictionary<string, CampaignProto> tmpCampaigns_lvalue = tmpCampaignsinstance;
                    if (tmpCampaignsinstance == null)
                    {
                        tmpCampaignsinstance = new Dictionary<string, CampaignProto>();
                    }
                    int tmpCampaigns_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpCampaigns_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, CampaignProto> tmpCampaignsisdone_item = Read(default(KeyValuePair<string, CampaignProto>), source);
                        ProtoReader.EndSubItem(tmpCampaigns_token, source);
                        ((ICollection<KeyValuePair<string, CampaignProto>>)tmpCampaignsinstance).Add(tmpCampaignsisdone_item);
                    } while (source.TryReadFieldHeader(tmpCampaigns_fieldNumber));
                    Dictionary<string, CampaignProto> tmpCampaignsisdone = (object)tmpCampaigns_lvalue == (object)tmpCampaignsinstance ? null : tmpCampaignsinstance;
                    if (tmpCampaignsisdone != null)
                    {
                        instance.Campaigns = tmpCampaignsisdone;
                    }
                    continue;
                case 18:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    string tmpUserNamevalue = source.ReadString();
                    if (tmpUserNamevalue != null)
                    {
                        instance.UserName = tmpUserNamevalue;
                    }
                    continue;
                case 19:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    // Field 19 is passed the current UserStatsProto for merging. Two field-19
                    // blocks, one setting Attack and one setting Passing, end up as one object
                    // holding both.
                    UserStatsProto tmpUserStatsProtoinstance = instance.UserStatsProto;
                    SubItemToken tmpUserStatsProto_token = ProtoReader.StartSubItem(source);
                    UserStatsProto tmpUserStatsProtoisdone = Read(tmpUserStatsProtoinstance, source);
                    ProtoReader.EndSubItem(tmpUserStatsProto_token, source);
                    if (tmpUserStatsProtoisdone != null)
                    {
                        instance.UserStatsProto = tmpUserStatsProtoisdone;
                    }
                    continue;
                case 20:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    Dictionary<string, bool> tmpUserFlagsinstance = instance.UserFlags;
                    Dictionary<string, bool> tmpUserFlags_lvalue = tmpUserFlagsinstance;
                    if (tmpUserFlagsinstance == null)
                    {
                        tmpUserFlagsinstance = new Dictionary<string, bool>();
                    }
                    int tmpUserFlags_fieldNumber = source.FieldNumber;
                    do
                    {
                        SubItemToken tmpUserFlags_token = ProtoReader.StartSubItem(source);
                        KeyValuePair<string, bool> tmpUserFlagsisdone_item = Read(default(KeyValuePair<string, bool>), source);
                        ProtoReader.EndSubItem(tmpUserFlags_token, source);
                        ((ICollection<KeyValuePair<string, bool>>)tmpUserFlagsinstance).Add(tmpUserFlagsisdone_item);
                    } while (source.TryReadFieldHeader(tmpUserFlags_fieldNumber));
                    Dictionary<string, bool> tmpUserFlagsisdone = (object)tmpUserFlags_lvalue == (object)tmpUserFlagsinstance ? null : tmpUserFlagsinstance;
                    if (tmpUserFlagsisdone != null)
                    {
                        instance.UserFlags = tmpUserFlagsisdone;
                    }
                    continue;
                case 21:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    UserAchievementsProto tmpAchievementsinstance = instance.Achievements;
                    SubItemToken tmpAchievements_token = ProtoReader.StartSubItem(source);
                    // Achievements merge in the same way: counters missing from a later block keep
                    // the values set by an earlier one.
                    UserAchievementsProto tmpAchievementsisdone = Read(tmpAchievementsinstance, source);
                    ProtoReader.EndSubItem(tmpAchievements_token, source);
                    if (tmpAchievementsisdone != null)
                    {
                        instance.Achievements = tmpAchievementsisdone;
                    }
                    continue;
                case 22:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.TotalPlayTime = source.ReadUInt32();
                    continue;
                case 23:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.PremiumTokens = source.ReadUInt32();
                    continue;
                default:
                    if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new GetUserResponse(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Each of the four save responses carries a single SyncTime as field 1, and always writes it,
    /// so even the smallest reply contains the DateTime block rather than zero bytes.
    /// </summary>
    private static void Write(SaveStoreItemsResponse value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveStoreItemsResponse))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveStoreItemsResponse), value.GetType());
        }
        System.DateTime tmpSyncTime;
        tmpSyncTime = value.SyncTime;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        BclHelpers.WriteDateTime(tmpSyncTime, dest);
    }
    /// <summary>
    /// Only field 1 is known, and everything else is skipped. An empty reply yields a new response
    /// whose SyncTime is the new object's default.
    /// </summary>
    private static SaveStoreItemsResponse Read(SaveStoreItemsResponse instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveStoreItemsResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.SyncTime = BclHelpers.ReadDateTime(source);
                    continue;
                default:
                    if (instance == null) { instance = new SaveStoreItemsResponse(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveStoreItemsResponse(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Same single-field shape as SaveStoreItemsResponse. The four response classes are kept apart
    /// only by their key in knownTypes, not by anything on the wire.
    /// </summary>
    private static void Write(SaveSkillsResponse value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveSkillsResponse))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveSkillsResponse), value.GetType());
        }
        System.DateTime tmpSyncTime;
        tmpSyncTime = value.SyncTime;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        BclHelpers.WriteDateTime(tmpSyncTime, dest);
    }
    /// <summary>
    /// Identical steps to the other SyncTime readers. The bytes of one of these responses would
    /// decode as any of the other three.
    /// </summary>
    private static SaveSkillsResponse Read(SaveSkillsResponse instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveSkillsResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.SyncTime = BclHelpers.ReadDateTime(source);
                    continue;
                default:
                    if (instance == null) { instance = new SaveSkillsResponse(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveSkillsResponse(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Writes only SyncTime as field 1, using the same BclHelpers encoding as CreatedAt in
    /// GetUserResponse.
    /// </summary>
    private static void Write(SaveCoreUserResponse value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveCoreUserResponse))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveCoreUserResponse), value.GetType());
        }
        System.DateTime tmpSyncTime;
        tmpSyncTime = value.SyncTime;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        BclHelpers.WriteDateTime(tmpSyncTime, dest);
    }
    private static SaveCoreUserResponse Read(SaveCoreUserResponse instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveCoreUserResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.SyncTime = BclHelpers.ReadDateTime(source);
                    continue;
                default:
                    if (instance == null) { instance = new SaveCoreUserResponse(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveCoreUserResponse(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// The last of the four SyncTime-only writers, with the same single always-written field as the
    /// other three.
    /// </summary>
    private static void Write(SaveCampaignsResponse value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveCampaignsResponse))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveCampaignsResponse), value.GetType());
        }
        System.DateTime tmpSyncTime;
        tmpSyncTime = value.SyncTime;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        BclHelpers.WriteDateTime(tmpSyncTime, dest);
    }
    private static SaveCampaignsResponse Read(SaveCampaignsResponse instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveCampaignsResponse(); ProtoReader.NoteObject(instance, source); }
                    instance.SyncTime = BclHelpers.ReadDateTime(source);
                    continue;
                default:
                    if (instance == null) { instance = new SaveCampaignsResponse(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveCampaignsResponse(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Sends the user id, the campaign id and one stats block per player. Guid.Empty is treated
    /// like zero and left out. Each player's SaveGameStats is its own sub-message under field 3 or
    /// 4, and a null player block is left out entirely.
    /// </summary>
    private static void Write(GameStatsEntryCommand value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(GameStatsEntryCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GameStatsEntryCommand), value.GetType());
        }
        string tmpUserId;
        tmpUserId = value.UserId;
        if (tmpUserId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpUserId, dest);
        }
        System.Guid tmpCampaignId;
        tmpCampaignId = value.CampaignId;
        // BclHelpers writes the Guid as a nested value under a length-delimited header. It is
        // skipped only for Guid.Empty, so a reader that finds no field 2 keeps its current
        // CampaignId.
        if (!tmpCampaignId.Equals(System.Guid.Empty))
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            BclHelpers.WriteGuid(tmpCampaignId, dest);
        }
        SaveGameStats tmpPlayerOneStats;
        tmpPlayerOneStats = value.PlayerOneStats;
        if (tmpPlayerOneStats != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            SubItemToken tmpPlayerOneStats_token = ProtoWriter.StartSubItem(tmpPlayerOneStats, dest);
            Write(tmpPlayerOneStats, dest);
            ProtoWriter.EndSubItem(tmpPlayerOneStats_token, dest);
        }
        SaveGameStats tmpPlayerTwoStats;
        tmpPlayerTwoStats = value.PlayerTwoStats;
        if (tmpPlayerTwoStats != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            SubItemToken tmpPlayerTwoStats_token = ProtoWriter.StartSubItem(tmpPlayerTwoStats, dest);
            Write(tmpPlayerTwoStats, dest);
            ProtoWriter.EndSubItem(tmpPlayerTwoStats_token, dest);
        }
    }
    /// <summary>
    /// Reads the user id, the campaign Guid and up to two player stat blocks. Each player block
    /// merges into the object already held for that player, if any.
    /// </summary>
    private static GameStatsEntryCommand Read(GameStatsEntryCommand instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new GameStatsEntryCommand(); ProtoReader.NoteObject(instance, source); }
                    string tmpUserIdvalue = source.ReadString();
                    if (tmpUserIdvalue != null)
                    {
                        instance.UserId = tmpUserIdvalue;
                    }
                    continue;
                case 2:
                    if (instance == null) { instance = new GameStatsEntryCommand(); ProtoReader.NoteObject(instance, source); }
                    instance.CampaignId = BclHelpers.ReadGuid(source);
                    continue;
                case 3:
                    if (instance == null) { instance = new GameStatsEntryCommand(); ProtoReader.NoteObject(instance, source); }
                    SaveGameStats tmpPlayerOneStatsinstance = instance.PlayerOneStats;
                    SubItemToken tmpPlayerOneStats_token = ProtoReader.StartSubItem(source);
                    // Passing the existing PlayerOneStats means its Goals and string lists gain
                    // the incoming items instead of being replaced. For example, Goals [1] plus
                    // [3, 7] on the wire becomes [1, 3, 7].
                    SaveGameStats tmpPlayerOneStatsisdone = Read(tmpPlayerOneStatsinstance, source);
                    ProtoReader.EndSubItem(tmpPlayerOneStats_token, source);
                    if (tmpPlayerOneStatsisdone != null)
                    {
                        instance.PlayerOneStats = tmpPlayerOneStatsisdone;
                    }
                    continue;
                case 4:
                    if (instance == null) { instance = new GameStatsEntryCommand(); ProtoReader.NoteObject(instance, source); }
                    SaveGameStats tmpPlayerTwoStatsinstance = instance.PlayerTwoStats;
                    SubItemToken tmpPlayerTwoStats_token = ProtoReader.StartSubItem(source);
                    SaveGameStats tmpPlayerTwoStatsisdone = Read(tmpPlayerTwoStatsinstance, source);
                    ProtoReader.EndSubItem(tmpPlayerTwoStats_token, source);
                    if (tmpPlayerTwoStatsisdone != null)
                    {
                        instance.PlayerTwoStats = tmpPlayerTwoStatsisdone;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new GameStatsEntryCommand(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new GameStatsEntryCommand(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Has no fields: after the subtype check nothing is written, so the encoded response is zero
    /// bytes long.
    /// </summary>
    private static void Write(GameStatsEntryResponse value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(GameStatsEntryResponse))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GameStatsEntryResponse), value.GetType());
        }
    }
    /// <summary>
    /// The switch has only a default branch, so every incoming field is skipped. The result is the
    /// supplied object unchanged or a fresh empty one.
    /// </summary>
    private static GameStatsEntryResponse Read(GameStatsEntryResponse instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                default:
                    if (instance == null) { instance = new GameStatsEntryResponse(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new GameStatsEntryResponse(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Eighteen float fields, each written as a 4-byte Fixed32 rather than a varint. The != 0 test
    /// leaves out both 0 and -0, but NaN compares unequal to 0 and is written. Fields 1 to 15 take
    /// a one-byte header and fields 16 to 18 take two. A block with every stat set is 15 × 5 + 3 ×
    /// 6 = 93 bytes.
    /// </summary>
    private static void Write(UserStatsProto value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(UserStatsProto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(UserStatsProto), value.GetType());
        }
        float tmpDefence;
        tmpDefence = value.Defence;
        if (tmpDefence != 0)
        {
            // The header is (1 << 3) | 5 = 0x0D, followed by the float's four bytes in
            // little-endian order, as the Fixed32 wire type specifies.
            ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpDefence, dest);
        }
        float tmpMovement;
        tmpMovement = value.Movement;
        if (tmpMovement != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpMovement, dest);
        }
        float tmpAttack;
        tmpAttack = value.Attack;
        if (tmpAttack != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpAttack, dest);
        }
        float tmpPassing;
        tmpPassing = value.Passing;
        if (tmpPassing != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpPassing, dest);
        }
        float tmpDefenceCalculated;
        tmpDefenceCalculated = value.DefenceCalculated;
        if (tmpDefenceCalculated != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpDefenceCalculated, dest);
        }
        float tmpMovementCalculated;
        tmpMovementCalculated = value.MovementCalculated;
        if (tmpMovementCalculated != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpMovementCalculated, dest);
        }
        float tmpAttackCalculated;
        tmpAttackCalculated = value.AttackCalculated;
        if (tmpAttackCalculated != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpAttackCalculated, dest);
        }
        float tmpPassingCalculated;
        tmpPassingCalculated = value.PassingCalculated;
        if (tmpPassingCalculated != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpPassingCalculated, dest);
        }
        float tmpDefencePercent;
        tmpDefencePercent = value.DefencePercent;
        if (tmpDefencePercent != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpDefencePercent, dest);
        }
        float tmpMovementPercent;
        tmpMovementPercent = value.MovementPercent;
        if (tmpMovementPercent != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpMovementPercent, dest);
        }
        float tmpAttackPercent;
        tmpAttackPercent = value.AttackPercent;
        if (tmpAttackPercent != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpAttackPercent, dest);
        }
        float tmpPassingPercent;
        tmpPassingPercent = value.PassingPercent;
        if (tmpPassingPercent != 0)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpPassingPercent, dest);
        }
        float tmpSubStatTackleAttack;
        tmpSubStatTackleAttack = value.SubStatTackleAttack;
        if (tmpSubStatTackleAttack != 0)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpSubStatTackleAttack, dest);
        }
        float tmpSubStatTackleDefend;
        tmpSubStatTackleDefend = value.SubStatTackleDefend;
        if (tmpSubStatTackleDefend != 0)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpSubStatTackleDefend, dest);
        }
        float tmpSubStatSaveChance;
        tmpSubStatSaveChance = value.SubStatSaveChance;
        if (tmpSubStatSaveChance != 0)
        {
            ProtoWriter.WriteFieldHeader(15, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpSubStatSaveChance, dest);
        }
        float tmpSubStatScoreChance;
        tmpSubStatScoreChance = value.SubStatScoreChance;
        if (tmpSubStatScoreChance != 0)
        {
            // (16 << 3) | 5 = 133 is above 127, so this header is the two-byte varint 0x85 0x01.
            // This is where the block's per-field size grows from five bytes to six.
            ProtoWriter.WriteFieldHeader(16, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpSubStatScoreChance, dest);
        }
        float tmpSubStatMoveSpeed;
        tmpSubStatMoveSpeed = value.SubStatMoveSpeed;
        if (tmpSubStatMoveSpeed != 0)
        {
            ProtoWriter.WriteFieldHeader(17, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpSubStatMoveSpeed, dest);
        }
        float tmpSubStatPassSuccessChance;
        tmpSubStatPassSuccessChance = value.SubStatPassSuccessChance;
        if (tmpSubStatPassSuccessChance != 0)
        {
            ProtoWriter.WriteFieldHeader(18, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(tmpSubStatPassSuccessChance, dest);
        }
    }
    /// <summary>
    /// Each case reads four bytes with ReadSingle. Stats missing from the input keep the current
    /// value of a supplied instance, which is how a second field-12 or field-19 block merges into
    /// the first.
    /// </summary>
    private static UserStatsProto Read(UserStatsProto instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.Defence = source.ReadSingle();
                    continue;
                case 2:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.Movement = source.ReadSingle();
                    continue;
                case 3:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.Attack = source.ReadSingle();
                    continue;
                case 4:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.Passing = source.ReadSingle();
                    continue;
                case 5:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.DefenceCalculated = source.ReadSingle();
                    continue;
                case 6:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.MovementCalculated = source.ReadSingle();
                    continue;
                case 7:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.AttackCalculated = source.ReadSingle();
                    continue;
                case 8:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.PassingCalculated = source.ReadSingle();
                    continue;
                case 9:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.DefencePercent = source.ReadSingle();
                    continue;
                case 10:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.MovementPercent = source.ReadSingle();
                    continue;
                case 11:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.AttackPercent = source.ReadSingle();
                    continue;
                case 12:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.PassingPercent = source.ReadSingle();
                    continue;
                case 13:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.SubStatTackleAttack = source.ReadSingle();
                    continue;
                case 14:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.SubStatTackleDefend = source.ReadSingle();
                    continue;
                case 15:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.SubStatSaveChance = source.ReadSingle();
                    continue;
                case 16:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.SubStatScoreChance = source.ReadSingle();
                    continue;
                case 17:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.SubStatMoveSpeed = source.ReadSingle();
                    continue;
                case 18:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.SubStatPassSuccessChance = source.ReadSingle();
                    continue;
                default:
                    if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new UserStatsProto(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Writes one dictionary entry as a two-field message: the key as field 1 when it is not null,
    /// and the value as field 2 always. There is no subtype check because the pair is a struct.
    /// Because false is written too, a flag set to false comes back as an entry rather than
    /// disappearing.
    /// </summary>
    private static void Write(KeyValuePair<string, bool> item, ProtoWriter dest)
    {
        string tmpKey;
        tmpKey = item.Key;
        if (tmpKey != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpKey, dest);
        }
        bool tmpValue;
        tmpValue = item.Value;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        ProtoWriter.WriteBoolean(tmpValue, dest);
    }
    /// <summary>
    /// Starts from the pair passed in and replaces its key and value as their fields appear. Here
    /// break leaves only the switch, so the loop goes on until the entry's sub-message ends. A new
    /// pair is built at the end because KeyValuePair is immutable. For example, the default pair
    /// plus only field 2 = true gives (null, true).
    /// </summary>
    private static KeyValuePair<string, bool> Read(KeyValuePair<string, bool> orig_item, ProtoReader source)
    {
        string tmpKey;
        tmpKey = orig_item.Key;
        bool tmpValue;
        tmpValue = orig_item.Value;
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    // A second field 1 inside the same entry replaces the first key. Only the
                    // final key of the entry reaches the dictionary.
                    string tmpKeyvalue = source.ReadString();
                    if (tmpKeyvalue != null)
                    {
                        tmpKey = tmpKeyvalue;
                    }
                    break;
                case 2:
                    tmpValue = source.ReadBoolean();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        }
        orig_item = new KeyValuePair<string, bool>(tmpKey, tmpValue);
        return orig_item;
    }
    /// <summary>
    /// Writes a campaign entry as a key and an optional nested CampaignProto. The value is
    /// length-prefixed inside the entry's own length prefix.
    /// </summary>
    private static void Write(KeyValuePair<string, CampaignProto> item, ProtoWriter dest)
    {
        string tmpKey;
        tmpKey = item.Key;
        if (tmpKey != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpKey, dest);
        }
        CampaignProto tmpValue;
        tmpValue = item.Value;
        if (tmpValue != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            // The CampaignProto is passed to StartSubItem because it is a class instance. The
            // string key in field 1 needs no sub-item.
            SubItemToken tmpValue_token = ProtoWriter.StartSubItem(tmpValue, dest);
            Write(tmpValue, dest);
            ProtoWriter.EndSubItem(tmpValue_token, dest);
        }
    }
    /// <summary>
    /// Builds a campaign entry from its key and nested value. From a default pair, the value stays
    /// null unless field 2 appears.
    /// </summary>
    private static KeyValuePair<string, CampaignProto> Read(KeyValuePair<string, CampaignProto> orig_item, ProtoReader source)
    {
        string tmpKey;
        tmpKey = orig_item.Key;
        CampaignProto tmpValue;
        tmpValue = orig_item.Value;
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    string tmpKeyvalue = source.ReadString();
                    if (tmpKeyvalue != null)
                    {
                        tmpKey = tmpKeyvalue;
                    }
                    break;
                case 2:
                    // Field 2 is read into the CampaignProto this pair already holds. If an entry
                    // carries it twice, the second block updates the first object instead of
                    // replacing it; from a default pair, the first block creates the object.
                    CampaignProto tmpValueinstance = tmpValue;
                    SubItemToken tmpValue_token = ProtoReader.StartSubItem(source);
                    CampaignProto tmpValueisdone = Read(tmpValueinstance, source);
                    ProtoReader.EndSubItem(tmpValue_token, source);
                    if (tmpValueisdone != null)
                    {
                        tmpValue = tmpValueisdone;
                    }
                    break;
                default:
                    source.SkipField();
                    break;
            }
        }
        orig_item = new KeyValuePair<string, CampaignProto>(tmpKey, tmpValue);
        return orig_item;
    }
    /// <summary>
    /// Used by every string-to-short dictionary: Abilities, Skills, InventoryItems and
    /// EquippedItems. The value is written even when 0, so zero counts survive the round trip. A
    /// negative value takes ten bytes because of sign extension.
    /// </summary>
    private static void Write(KeyValuePair<string, short> item, ProtoWriter dest)
    {
        string tmpKey;
        tmpKey = item.Key;
        if (tmpKey != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(tmpKey, dest);
        }
        short tmpValue;
        tmpValue = item.Value;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        ProtoWriter.WriteInt16(tmpValue, dest);
    }
    /// <summary>
    /// Returns a new pair built from the key and value read. If only field 1 is present the value
    /// stays 0, and if only field 2 is present the key stays null.
    /// </summary>
    private static KeyValuePair<string, short> Read(KeyValuePair<string, short> orig_item, ProtoReader source)
    {
        string tmpKey;
        tmpKey = orig_item.Key;
        short tmpValue;
        tmpValue = orig_item.Value;
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    string tmpKeyvalue = source.ReadString();
                    if (tmpKeyvalue != null)
                    {
                        tmpKey = tmpKeyvalue;
                    }
                    break;
                case 2:
                    // Values come in as a varint and are read back as a short; the matching writer
                    // only ever produces the range -32768 to 32767.
                    tmpValue = source.ReadInt16();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        }
        orig_item = new KeyValuePair<string, short>(tmpKey, tmpValue);
        return orig_item;
    }
    /// <summary>
    /// Eight int32 counters, each a varint that is left out when zero. Values up to 127 cost one
    /// data byte, while a negative count such as -1 is sign-extended and takes ten.
    /// </summary>
    private static void Write(UserAchievementsProto value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(UserAchievementsProto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(UserAchievementsProto), value.GetType());
        }
        int tmpNumberOfGoals;
        tmpNumberOfGoals = value.NumberOfGoals;
        if (tmpNumberOfGoals != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpNumberOfGoals, dest);
        }
        int tmpNumberOfTackles;
        tmpNumberOfTackles = value.NumberOfTackles;
        if (tmpNumberOfTackles != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpNumberOfTackles, dest);
        }
        int tmpNumberOfPasses;
        tmpNumberOfPasses = value.NumberOfPasses;
        if (tmpNumberOfPasses != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpNumberOfPasses, dest);
        }
        int tmpNumberOfGamesWon;
        tmpNumberOfGamesWon = value.NumberOfGamesWon;
        if (tmpNumberOfGamesWon != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpNumberOfGamesWon, dest);
        }
        int tmpNumberOfBoostersUsed;
        tmpNumberOfBoostersUsed = value.NumberOfBoostersUsed;
        if (tmpNumberOfBoostersUsed != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpNumberOfBoostersUsed, dest);
        }
        int tmpNumberOfMovesUsed;
        tmpNumberOfMovesUsed = value.NumberOfMovesUsed;
        if (tmpNumberOfMovesUsed != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpNumberOfMovesUsed, dest);
        }
        int tmpAmountOfMoneySpent;
        tmpAmountOfMoneySpent = value.AmountOfMoneySpent;
        if (tmpAmountOfMoneySpent != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpAmountOfMoneySpent, dest);
        }
        int tmpTotalGamesPlayed;
        tmpTotalGamesPlayed = value.TotalGamesPlayed;
        if (tmpTotalGamesPlayed != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(tmpTotalGamesPlayed, dest);
        }
    }
    /// <summary>
    /// Each counter missing from the input keeps its current value. A block that sets only
    /// NumberOfGoals leaves the other seven unchanged on a supplied object.
    /// </summary>
    private static UserAchievementsProto Read(UserAchievementsProto instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.NumberOfGoals = source.ReadInt32();
                    continue;
                case 2:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.NumberOfTackles = source.ReadInt32();
                    continue;
                case 3:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.NumberOfPasses = source.ReadInt32();
                    continue;
                case 4:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.NumberOfGamesWon = source.ReadInt32();
                    continue;
                case 5:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.NumberOfBoostersUsed = source.ReadInt32();
                    continue;
                case 6:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.NumberOfMovesUsed = source.ReadInt32();
                    continue;
                case 7:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.AmountOfMoneySpent = source.ReadInt32();
                    continue;
                case 8:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    instance.TotalGamesPlayed = source.ReadInt32();
                    continue;
                default:
                    if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new UserAchievementsProto(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Uses every encoding found in this class: a bool sent only when true, a repeated short list,
    /// short varints, three doubles as Fixed64 and three repeated string lists. IsAi false is not
    /// written, so a reader merging into an object whose IsAi is true keeps true.
    /// </summary>
    private static void Write(SaveGameStats value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SaveGameStats))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveGameStats), value.GetType());
        }
        bool tmpIsAi;
        tmpIsAi = value.IsAi;
        if (tmpIsAi)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(tmpIsAi, dest);
        }
        List<short> tmpGoals;
        tmpGoals = value.Goals;
        // Goals are written unpacked, with one field-2 header per item, so [3, 7] becomes 0x10
        // 0x03 0x10 0x07. The reader also accepts the packed form, so either encoding decodes to
        // the same list.
        if (tmpGoals != null)
        {
            using (List<short>.Enumerator en = tmpGoals.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    short tmpGoals_item = en.Current;
                    ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                    ProtoWriter.WriteInt16(tmpGoals_item, dest);
                }
            }
        }
        short tmpShots;
        tmpShots = value.Shots;
        if (tmpShots != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpShots, dest);
        }
        short tmpPasses;
        tmpPasses = value.Passes;
        if (tmpPasses != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpPasses, dest);
        }
        short tmpTacklesSuccess;
        tmpTacklesSuccess = value.TacklesSuccess;
        if (tmpTacklesSuccess != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpTacklesSuccess, dest);
        }
        short tmpTacklesFail;
        tmpTacklesFail = value.TacklesFail;
        if (tmpTacklesFail != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpTacklesFail, dest);
        }
        short tmpTacklesLostBall;
        tmpTacklesLostBall = value.TacklesLostBall;
        if (tmpTacklesLostBall != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpTacklesLostBall, dest);
        }
        double tmpBallOwnedTime;
        tmpBallOwnedTime = value.BallOwnedTime;
        // Doubles use the Fixed64 wire type: header (8 << 3) | 1 = 0x41 plus eight bytes. As with
        // the floats, 0 and -0 are left out and NaN is written.
        if (tmpBallOwnedTime != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Fixed64, dest);
            ProtoWriter.WriteDouble(tmpBallOwnedTime, dest);
        }
        double tmpDefenceTime;
        tmpDefenceTime = value.DefenceTime;
        if (tmpDefenceTime != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Fixed64, dest);
            ProtoWriter.WriteDouble(tmpDefenceTime, dest);
        }
        double tmpAttackTime;
        tmpAttackTime = value.AttackTime;
        if (tmpAttackTime != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Fixed64, dest);
            ProtoWriter.WriteDouble(tmpAttackTime, dest);
        }
        List<string> tmpSpecialMovesUsed;
        tmpSpecialMovesUsed = value.SpecialMovesUsed;
        // Each string is its own field-11 element with its own header and length. An empty list
        // and a null list both produce no bytes and cannot be told apart on the wire.
        if (tmpSpecialMovesUsed != null)
        {
            using (List<string>.Enumerator en = tmpSpecialMovesUsed.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    string tmpSpecialMovesUsed_item = en.Current;
                    ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
                    ProtoWriter.WriteString(tmpSpecialMovesUsed_item, dest);
                }
            }
        }
        List<string> tmpBoostersUsed;
        tmpBoostersUsed = value.BoostersUsed;
        if (tmpBoostersUsed != null)
        {
            using (List<string>.Enumerator en = tmpBoostersUsed.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    string tmpBoostersUsed_item = en.Current;
                    ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
                    ProtoWriter.WriteString(tmpBoostersUsed_item, dest);
                }
            }
        }
        List<string> tmpSpecialShotsUsed;
        tmpSpecialShotsUsed = value.SpecialShotsUsed;
        if (tmpSpecialShotsUsed != null)
        {
            using (List<string>.Enumerator en = tmpSpecialShotsUsed.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    string tmpSpecialShotsUsed_item = en.Current;
                    ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
                    ProtoWriter.WriteString(tmpSpecialShotsUsed_item, dest);
                }
            }
        }
    }
    /// <summary>
    /// Reads a player's match stats. Lists are appended to rather than replaced, and the shorts and
    /// doubles take the last value seen for their number.
    /// </summary>
    private static SaveGameStats Read(SaveGameStats instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.IsAi = source.ReadBoolean();
                    continue;
                case 2:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    List<short> tmpGoalsinstance = instance.Goals;
                    List<short> tmpGoals_lvalue = tmpGoalsinstance;
                    if (tmpGoalsinstance == null)
                    {
                        tmpGoalsinstance = new List<short>();
                    }
                    // Wire type String means the packed form: the field is one length-prefixed
                    // block of varints. HasSubValue returns true while bytes of that block remain,
                    // so 0x12 0x02 0x03 0x07 yields 3 and then 7. Any other wire type is the
                    // unpacked form handled below, where each element has its own header.
                    if (source.WireType == WireType.String)
                    {
                        SubItemToken tmpGoals_token = ProtoReader.StartSubItem(source);
                        while (ProtoReader.HasSubValue(WireType.Variant, source))
                        {
                            tmpGoalsinstance.Add(source.ReadInt16());
                        }
                        ProtoReader.EndSubItem(tmpGoals_token, source);
                    }
                    else
                    {
                        int tmpGoals_fieldNumber = source.FieldNumber;
                        do
                        {
                            // In the unpacked form the first value follows the header that was
                            // already read. TryReadFieldHeader then pulls further field-2 headers,
                            // one per goal.
                            tmpGoalsinstance.Add(source.ReadInt16());
                        } while (source.TryReadFieldHeader(tmpGoals_fieldNumber));
                    }
                    // A list that already existed on the instance is extended in place and not
                    // reassigned, so its earlier contents stay ahead of the decoded goals.
                    List<short> tmpGoalsisdone = (object)tmpGoals_lvalue == (object)tmpGoalsinstance ? null : tmpGoalsinstance;
                    if (tmpGoalsisdone != null)
                    {
                        instance.Goals = tmpGoalsisdone;
                    }
                    continue;
                case 3:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.Shots = source.ReadInt16();
                    continue;
                case 4:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.Passes = source.ReadInt16();
                    continue;
                case 5:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.TacklesSuccess = source.ReadInt16();
                    continue;
                case 6:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.TacklesFail = source.ReadInt16();
                    continue;
                case 7:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.TacklesLostBall = source.ReadInt16();
                    continue;
                case 8:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.BallOwnedTime = source.ReadDouble();
                    continue;
                case 9:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.DefenceTime = source.ReadDouble();
                    continue;
                case 10:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    instance.AttackTime = source.ReadDouble();
                    continue;
                case 11:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    List<string> tmpSpecialMovesUsedinstance = instance.SpecialMovesUsed;
                    List<string> tmpSpecialMovesUsed_lvalue = tmpSpecialMovesUsedinstance;
                    if (tmpSpecialMovesUsedinstance == null)
                    {
                        tmpSpecialMovesUsedinstance = new List<string>();
                    }
                    int tmpSpecialMovesUsed_fieldNumber = source.FieldNumber;
                    do
                    {
                        // One string is added per field-11 header, in the order of the bytes.
                        // Consecutive headers are consumed here, and later field-11 headers come
                        // back through this case.
                        tmpSpecialMovesUsedinstance.Add(source.ReadString());
                    } while (source.TryReadFieldHeader(tmpSpecialMovesUsed_fieldNumber));
                    List<string> tmpSpecialMovesUsedisdone = (object)tmpSpecialMovesUsed_lvalue == (object)tmpSpecialMovesUsedinstance ? null : tmpSpecialMovesUsedinstance;
                    if (tmpSpecialMovesUsedisdone != null)
                    {
                        instance.SpecialMovesUsed = tmpSpecialMovesUsedisdone;
                    }
                    continue;
                case 12:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    List<string> tmpBoostersUsedinstance = instance.BoostersUsed;
                    List<string> tmpBoostersUsed_lvalue = tmpBoostersUsedinstance;
                    if (tmpBoostersUsedinstance == null)
                    {
                        tmpBoostersUsedinstance = new List<string>();
                    }
                    int tmpBoostersUsed_fieldNumber = source.FieldNumber;
                    do
                    {
                        tmpBoostersUsedinstance.Add(source.ReadString());
                    } while (source.TryReadFieldHeader(tmpBoostersUsed_fieldNumber));
                    List<string> tmpBoostersUsedisdone = (object)tmpBoostersUsed_lvalue == (object)tmpBoostersUsedinstance ? null : tmpBoostersUsedinstance;
                    if (tmpBoostersUsedisdone != null)
                    {
                        instance.BoostersUsed = tmpBoostersUsedisdone;
                    }
                    continue;
                case 13:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    List<string> tmpSpecialShotsUsedinstance = instance.SpecialShotsUsed;
                    List<string> tmpSpecialShotsUsed_lvalue = tmpSpecialShotsUsedinstance;
                    if (tmpSpecialShotsUsedinstance == null)
                    {
                        tmpSpecialShotsUsedinstance = new List<string>();
                    }
                    int tmpSpecialShotsUsed_fieldNumber = source.FieldNumber;
                    do
                    {
                        tmpSpecialShotsUsedinstance.Add(source.ReadString());
                    } while (source.TryReadFieldHeader(tmpSpecialShotsUsed_fieldNumber));
                    List<string> tmpSpecialShotsUsedisdone = (object)tmpSpecialShotsUsed_lvalue == (object)tmpSpecialShotsUsedinstance ? null : tmpSpecialShotsUsedinstance;
                    if (tmpSpecialShotsUsedisdone != null)
                    {
                        instance.SpecialShotsUsed = tmpSpecialShotsUsedisdone;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new SaveGameStats(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Writes PlayCount as field 1 when it is not zero, and each sub-objective as a field-2 string.
    /// It is used both inside campaign dictionary entries and as a top-level type with key 18.
    /// </summary>
    private static void Write(CampaignProto value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(CampaignProto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(CampaignProto), value.GetType());
        }
        short tmpPlayCount;
        tmpPlayCount = value.PlayCount;
        if (tmpPlayCount != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt16(tmpPlayCount, dest);
        }
        List<string> tmpSubObjectives;
        tmpSubObjectives = value.SubObjectives;
        if (tmpSubObjectives != null)
        {
            using (List<string>.Enumerator en = tmpSubObjectives.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    string tmpSubObjectives_item = en.Current;
                    ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                    ProtoWriter.WriteString(tmpSubObjectives_item, dest);
                }
            }
        }
    }
    /// <summary>
    /// Merges into the supplied campaign. Sub-objectives are appended to any list already present,
    /// and PlayCount is overwritten only when field 1 appears.
    /// </summary>
    private static CampaignProto Read(CampaignProto instance, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (instance == null) { instance = new CampaignProto(); ProtoReader.NoteObject(instance, source); }
                    instance.PlayCount = source.ReadInt16();
                    continue;
                case 2:
                    if (instance == null) { instance = new CampaignProto(); ProtoReader.NoteObject(instance, source); }
                    List<string> tmpSubObjectivesinstance = instance.SubObjectives;
                    List<string> tmpSubObjectives_lvalue = tmpSubObjectivesinstance;
                    if (tmpSubObjectivesinstance == null)
                    {
                        tmpSubObjectivesinstance = new List<string>();
                    }
                    int tmpSubObjectives_fieldNumber = source.FieldNumber;
                    do
                    {
                        tmpSubObjectivesinstance.Add(source.ReadString());
                    } while (source.TryReadFieldHeader(tmpSubObjectives_fieldNumber));
                    List<string> tmpSubObjectivesisdone = (object)tmpSubObjectives_lvalue == (object)tmpSubObjectivesinstance ? null : tmpSubObjectivesinstance;
                    if (tmpSubObjectivesisdone != null)
                    {
                        instance.SubObjectives = tmpSubObjectivesisdone;
                    }
                    continue;
                default:
                    if (instance == null) { instance = new CampaignProto(); ProtoReader.NoteObject(instance, source); }
                    source.SkipField();
                    continue;
            }
        }
        if (instance == null) { instance = new CampaignProto(); ProtoReader.NoteObject(instance, source); }
        return instance;
    }
    /// <summary>
    /// Looks the type up by exact equality in knownTypes through IList.IndexOf, returning its array
    /// index, or -1 when it is absent; a subclass of a listed type therefore gets -1. Example:
    /// typeof(SaveGameStats) gives 17, which Serialize sends to Write(SaveGameStats) and
    /// Deserialize to Read(SaveGameStats).
    /// </summary>
    protected override int GetKeyImpl(System.Type type)
    {
        return ((System.Collections.IList)knownTypes).IndexOf(type);
    }
    /// <summary>
    /// Casts the boxed value to the type whose index is key and calls that type's writer. A key
    /// outside 0 to 18 matches no case and writes nothing without raising an error. The cast throws
    /// InvalidCastException if value does not match the key, so key and value must come from the
    /// same GetKeyImpl lookup.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
        switch (key)
        {
            case 0:
                Write((SaveCoreUserCommand)value, dest);
                break;
            case 1:
                Write((SaveCampaignsCommand)value, dest);
                break;
            case 2:
                Write((SaveSkillsCommand)value, dest);
                break;
            case 3:
                Write((SaveStoreItemsCommand)value, dest);
                break;
            case 4:
                Write((GetUserCommand)value, dest);
                break;
            case 5:
                Write((GetUserResponse)value, dest);
                break;
            case 6:
                Write((SaveStoreItemsResponse)value, dest);
                break;
            case 7:
                Write((SaveSkillsResponse)value, dest);
                break;
            case 8:
                Write((SaveCoreUserResponse)value, dest);
                break;
            case 9:
                Write((SaveCampaignsResponse)value, dest);
                break;
            case 10:
                Write((GameStatsEntryCommand)value, dest);
                break;
            case 11:
                Write((GameStatsEntryResponse)value, dest);
                break;
            case 12:
                Write((UserStatsProto)value, dest);
                break;
            case 13:
                // Unboxing needs the exact pair type. A KeyValuePair with other type arguments is
                // a different struct, and the cast fails.
                Write((KeyValuePair<string, bool>)value, dest);
                break;
            case 14:
                Write((KeyValuePair<string, CampaignProto>)value, dest);
                break;
            case 15:
                Write((KeyValuePair<string, short>)value, dest);
                break;
            case 16:
                Write((UserAchievementsProto)value, dest);
                break;
            case 17:
                Write((SaveGameStats)value, dest);
                break;
            case 18:
                Write((CampaignProto)value, dest);
                break;
        }
    }
    /// <summary>
    /// The value argument is the instance to merge into, or null to get a fresh one, and each
    /// branch returns the object its Read produced. An unknown key returns null.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoReader source)
    {
        switch (key)
        {
            case 0:
                return Read((SaveCoreUserCommand)value, source);
            case 1:
                return Read((SaveCampaignsCommand)value, source);
            case 2:
                return Read((SaveSkillsCommand)value, source);
            case 3:
                return Read((SaveStoreItemsCommand)value, source);
            case 4:
                return Read((GetUserCommand)value, source);
            case 5:
                return Read((GetUserResponse)value, source);
            case 6:
                return Read((SaveStoreItemsResponse)value, source);
            case 7:
                return Read((SaveSkillsResponse)value, source);
            case 8:
                return Read((SaveCoreUserResponse)value, source);
            case 9:
                return Read((SaveCampaignsResponse)value, source);
            case 10:
                return Read((GameStatsEntryCommand)value, source);
            case 11:
                return Read((GameStatsEntryResponse)value, source);
            case 12:
                return Read((UserStatsProto)value, source);
            case 13:
                // The pair cases go through helpers instead of a direct cast, because unboxing a
                // null object to a struct type throws NullReferenceException. Casting null to one
                // of the class types above is allowed.
                return ReadBoolEntry(value, source);
            case 14:
                return ReadCampaignEntry(value, source);
            case 15:
                return ReadShortEntry(value, source);
            case 16:
                return Read((UserAchievementsProto)value, source);
            case 17:
                return Read((SaveGameStats)value, source);
            case 18:
                return Read((CampaignProto)value, source);
            default:
                return null;
        }
    }
    /// <summary>
    /// Starts from the boxed pair when one is given, or from the default pair with a null key and
    /// false value otherwise, and returns the result boxed. The boxed pair passed in is left as it
    /// was, since Read returns a new pair.
    /// </summary>
    internal static object ReadBoolEntry(object value, ProtoReader source)
    {
        if (value != null)
        {
            return Read((KeyValuePair<string, bool>)value, source);
        }
        return Read(default(KeyValuePair<string, bool>), source);
    }
    /// <summary>
    /// Same null handling for campaign entries. From the default pair, the returned value is null
    /// unless the entry carried field 2.
    /// </summary>
    internal static object ReadCampaignEntry(object value, ProtoReader source)
    {
        if (value != null)
        {
            return Read((KeyValuePair<string, CampaignProto>)value, source);
        }
        return Read(default(KeyValuePair<string, CampaignProto>), source);
    }
    /// <summary>
    /// Same null handling for string-to-short entries. From the default pair, a missing value field
    /// leaves 0 in the returned pair.
    /// </summary>
    internal static object ReadShortEntry(object value, ProtoReader source)
    {
        if (value != null)
        {
            return Read((KeyValuePair<string, short>)value, source);
        }
        return Read(default(KeyValuePair<string, short>), source);
    }
}
