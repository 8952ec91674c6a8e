/*
 * Defines protobuf-net message contracts for RPC calls, room listings, server replies and
 * attachments. Each public property maps to a numbered protobuf field. ResponseMessage can embed a
 * RoomList, which holds repeated Room entries, so a reply is written as nested messages.
 * DBMessageAttachment serves as an element type for the request contracts in the same namespace.
 * Scalar members are left out of the output while they equal their declared default, and every
 * collection member is a get-only list that deserialization fills in place. Each class keeps
 * fields it does not declare in a lazily created extension store, so they survive a
 * read-then-write round trip.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ElnoRa
{

    /// <summary>
    /// Carries one remote call. Field numbers 1 through 12 identify each property on the wire, so
    /// renumbering or reusing a number breaks messages exchanged with peers on the old layout.
    /// Renaming a property leaves the binary bytes unchanged.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RPCMessage")]
    public class RPCMessage : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds fields whose numbers this class does not declare. It stays null until
        /// GetExtensionObject is called with createIfMissing true, and any fields kept here are
        /// written back out when the message is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The initializer must match the DefaultValue attribute. protobuf-net omits a field whose
        /// value equals its default, and a reader that finds no field keeps the initializer. If the
        /// two disagreed, an omitted value would come back as a different one after a round trip.
        /// For example, an empty source is never written and reads back as empty.
        /// </summary>
        private string _source = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"source", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string source
        {
          get { return _source; }
          set { _source = value; }
        }

        /// <summary>
        /// TwosComplement writes the int as a plain varint: 0 is omitted, values up to 127 take one
        /// byte, and any negative value costs ten bytes. Nothing ties this count to targets.Count;
        /// the two are set and sent independently.
        /// </summary>
        private int _targetLen = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"targetLen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int targetLen
        {
          get { return _targetLen; }
          set { _targetLen = value; }
        }

        /// <summary>
        /// Repeated field with no setter. On read, protobuf-net appends into this existing list, so
        /// merging a message into an already populated instance adds targets instead of replacing
        /// them. An empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _targets = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(3, Name = @"targets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> targets
        {
          get { return _targets; }
        }

        private string _funcname = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"funcname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string funcname
        {
          get { return _funcname; }
          set { _funcname = value; }
        }

        /// <summary>
        /// Stored as a raw int rather than an enum, so any value round-trips unchanged and this
        /// class applies no range check.
        /// </summary>
        private int _rpcmode = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"rpcmode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rpcmode
        {
          get { return _rpcmode; }
          set { _rpcmode = value; }
        }

        private string _type = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string type
        {
          get { return _type; }
          set { _type = value; }
        }

        private int _id = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }

        private string _owner = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"owner", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string owner
        {
          get { return _owner; }
          set { _owner = value; }
        }

        /// <summary>
        /// Defaults to null rather than an empty array. A message read without field 9 leaves param
        /// null, so callers must check for null before reading its length.
        /// </summary>
        private byte[] _param = null;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"param", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] param
        {
          get { return _param; }
          set { _param = value; }
        }

        /// <summary>
        /// fromid and toid behave like id: a value of 0 is never written, so 0 after a read cannot
        /// be told apart from an absent field.
        /// </summary>
        private int _fromid = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"fromid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int fromid
        {
          get { return _fromid; }
          set { _fromid = value; }
        }

        private int _toid = default(int);
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"toid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int toid
        {
          get { return _toid; }
          set { _toid = value; }
        }

        /// <summary>
        /// FixedSize encodes this long as an 8-byte field whenever it is nonzero, whatever its
        /// magnitude, unlike the varint ints above.
        /// </summary>
        private long _ping = default(long);
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"ping", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long ping
        {
          get { return _ping; }
          set { _ping = value; }
        }

        /// <summary>
        /// Explicit IExtensible implementation that protobuf-net calls to read or create the
        /// extension store. Extensible.GetExtensionObject assigns a newly created store through the
        /// ref parameter, so later calls reuse the same instance.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// One room entry inside RoomList.rooms. limitnum and connected are independent ints, and
    /// nothing here keeps connected at or below limitnum.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Room")]
    public class Room : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        private string _guid = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string guid
        {
          get { return _guid; }
          set { _guid = value; }
        }

        private string _roomname = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"roomname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string roomname
        {
          get { return _roomname; }
          set { _roomname = value; }
        }

        private int _limitnum = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"limitnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int limitnum
        {
          get { return _limitnum; }
          set { _limitnum = value; }
        }

        private int _connected = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"connected", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int connected
        {
          get { return _connected; }
          set { _connected = value; }
        }

        /// <summary>
        /// false equals the default and is not written, so a reader cannot tell false from an
        /// absent field.
        /// </summary>
        private bool _waiting = default(bool);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"waiting", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool waiting
        {
          get { return _waiting; }
          set { _waiting = value; }
        }

        /// <summary>
        /// Get-only repeated strings, filled in place on read and written in list order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _otherguid = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(6, Name = @"otherguid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> otherguid
        {
          get { return _otherguid; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Wraps repeated Room submessages plus a status int, and is embedded as field 4 of
    /// ResponseMessage.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoomList")]
    public class RoomList : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Each Room is written as its own length-delimited submessage. On read, new Room instances
        /// are appended to this list in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Room> _rooms = new global::System.Collections.Generic.List<Room>();
        [global::ProtoBuf.ProtoMember(1, Name = @"rooms", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Room> rooms
        {
          get { return _rooms; }
        }

        private int _status = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int status
        {
          get { return _status; }
          set { _status = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Reply payload: result and faillist report the outcome, ping is an 8-byte fixed long like
    /// RPCMessage.ping, and roomlist optionally nests a whole RoomList.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ResponseMessage")]
    public class ResponseMessage : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        private string _result = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string result
        {
          get { return _result; }
          set { _result = value; }
        }

        private readonly global::System.Collections.Generic.List<string> _faillist = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(2, Name = @"faillist", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> faillist
        {
          get { return _faillist; }
        }

        private long _ping = default(long);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ping", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long ping
        {
          get { return _ping; }
          set { _ping = value; }
        }

        /// <summary>
        /// A null roomlist is skipped on write. A reply without field 4 deserializes with roomlist
        /// still null, so readers must null-check before reaching rooms.
        /// </summary>
        private RoomList _roomlist = default(RoomList);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"roomlist", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RoomList roomlist
        {
          get { return _roomlist; }
          set { _roomlist = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Attachment record used as the element type of BatchInfo.attachments and
    /// RequestMessage.attachments. attachmentnum is a varint int; the three string members are
    /// omitted when empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DBMessageAttachment")]
    public class DBMessageAttachment : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        private string _attachment = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"attachment", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string attachment
        {
          get { return _attachment; }
          set { _attachment = value; }
        }

        private string _attachmenttype = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"attachmenttype", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string attachmenttype
        {
          get { return _attachmenttype; }
          set { _attachmenttype = value; }
        }

        private int _attachmentnum = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"attachmentnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int attachmentnum
        {
          get { return _attachmentnum; }
          set { _attachmentnum = value; }
        }

        private string _attachmentcode = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"attachmentcode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string attachmentcode
        {
          get { return _attachmentcode; }
          set { _attachmentcode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    }
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
