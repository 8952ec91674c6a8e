/*
 * Declares four protobuf-net message contracts, DBUserInfo, DBUserFriends, DBBuildingBase and
 * DBBuildingCore, whose public properties map one-to-one onto numbered wire fields so
 * ProtoBuf.Serializer can turn instances into bytes and back. Each class keeps its values in
 * private fields that start at the same empty-string, zero or false value that its DefaultValue
 * attributes name. That match lets protobuf-net skip default values when writing and still restore
 * them on reading. Each class also implements IExtensible, so fields with tag numbers it does not
 * declare survive a read-then-write pass. DBBuildingBase nests a repeated list of
 * DBMessageAttachment messages; the other three hold only strings, ints, longs, floats and bools.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
using System;
using System.Collections.Generic;

namespace ElnoRa
{
	#region Messages
	/// <summary>
	/// The contract name is what protobuf-net uses for this type in schemas. The wire bytes carry
	/// only tag numbers and wire types, so renaming the class or a property leaves the encoding
	/// unchanged, while changing any ProtoMember number does not. Tags here run from 1 to 37
	/// without gaps. System.Serializable separately marks the type for .NET runtime serializers and
	/// has no effect on protobuf output.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBUserInfo")]
	public class DBUserInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Store for fields read from the wire whose tags this class does not declare. It stays
		/// null until protobuf-net asks for it with createIfMissing set, so an instance built in
		/// code carries no unknown fields.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Strings start empty rather than null to match DefaultValue(""). An empty string is left
		/// out when writing, and on reading an absent field leaves this initial value in place, so
		/// empty round-trips as empty. A null assigned through a setter is not written either, so
		/// the receiver sees an empty string.
		/// </summary>
		private string _userid = "";
		private string _username = "";
		private string _password = "";
		private string _isonline = "";
		/// <summary>
		/// Ints start at zero to match DefaultValue(default(int)). A zero is therefore not written
		/// and reads back as zero from this initializer.
		/// </summary>
		private int _energy = default(int);
		private int _energyvalue = default(int);
		private int _oreprice = default(int);
		private int _power = default(int);
		private int _experience = default(int);
		private int _messagenum = default(int);
		private string _registerip = "";
		private string _registertimer = "";
		private string _lasttime = "";
		private string _isstop = "";
		private int _slots = default(int);
		private int _doublenum = default(int);
		private int _newstatus = default(int);
		private string _freedate = "";
		/// <summary>
		/// Bools start false. Because false equals the declared default, only true is ever put on
		/// the wire.
		/// </summary>
		private bool _isfree = default(bool);
		private int _coins = default(int);
		private int _singlenums = default(int);
		private int _buynums = default(int);
		private int _nowaitingnums = default(int);
		private int _loginins = default(int);
		private int _renames = default(int);
		private int _friendnum = default(int);
		private int _waitingnum = default(int);
		private int _unreadnum = default(int);
		private string _invisible = "";
		private int _levels = default(int);
		private int _whitecard = default(int);
		private int _diamonds = default(int);
		private string _viplevel = "";
		private int _viptime = default(int);
		private string _adid = "";
		private int _recordvalue = default(int);
		private bool _isover = default(bool);
		/// <summary>
		/// Explicit IExtensible member, reachable only through the interface. protobuf-net calls it
		/// while reading to stash unknown fields and while writing to emit them again.
		/// Extensible.GetExtensionObject creates the store in extensionObject when it is null and
		/// createIfMissing is true; otherwise it returns the current value, which may be null.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		/// <summary>
		/// A string field is length-delimited: key (1&lt;&lt;3)|2 = 10, then a varint byte count,
		/// then the UTF-8 bytes. For "ab" that gives the four bytes 10, 2, 'a', 'b'.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userid
		{
			get { return _userid; }
			set { _userid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string username
		{
			get { return _username; }
			set { _username = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isonline", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string isonline
		{
			get { return _isonline; }
			set { _isonline = value; }
		}
		/// <summary>
		/// TwosComplement writes the int as a plain varint. The key is (5&lt;&lt;3)|0 = 40, and 300
		/// becomes the two bytes 0xAC 0x02. A negative value is sign-extended to 64 bits and takes
		/// ten bytes, since this format applies no zigzag step.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"energy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int energy
		{
			get { return _energy; }
			set { _energy = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"energyvalue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int energyvalue
		{
			get { return _energyvalue; }
			set { _energyvalue = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"oreprice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int oreprice
		{
			get { return _oreprice; }
			set { _oreprice = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int power
		{
			get { return _power; }
			set { _power = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int experience
		{
			get { return _experience; }
			set { _experience = value; }
		}
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"messagenum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int messagenum
		{
			get { return _messagenum; }
			set { _messagenum = value; }
		}
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"registerip", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string registerip
		{
			get { return _registerip; }
			set { _registerip = value; }
		}
		/// <summary>
		/// Held as text; nothing in this class parses it or checks its format, so writer and reader
		/// must agree on that themselves.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"registertimer", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string registertimer
		{
			get { return _registertimer; }
			set { _registertimer = value; }
		}
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"lasttime", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string lasttime
		{
			get { return _lasttime; }
			set { _lasttime = value; }
		}
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"isstop", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string isstop
		{
			get { return _isstop; }
			set { _isstop = value; }
		}
		/// <summary>
		/// Tag 15 is the highest number whose key still fits in one byte: (15&lt;&lt;3)|0 = 120.
		/// </summary>
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"slots", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int slots
		{
			get { return _slots; }
			set { _slots = value; }
		}
		/// <summary>
		/// From tag 16 upward the key needs two varint bytes. (16&lt;&lt;3)|0 = 128 encodes as 0x80
		/// 0x01, so each nondefault field from here on costs one extra byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"doublenum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int doublenum
		{
			get { return _doublenum; }
			set { _doublenum = value; }
		}
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"newstatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int newstatus
		{
			get { return _newstatus; }
			set { _newstatus = value; }
		}
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"freedate", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string freedate
		{
			get { return _freedate; }
			set { _freedate = value; }
		}
		/// <summary>
		/// DataFormat.Default for a bool is a varint 0 or 1 after key (19&lt;&lt;3)|0 = 152, which
		/// itself takes two bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"isfree", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isfree
		{
			get { return _isfree; }
			set { _isfree = value; }
		}
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"coins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int coins
		{
			get { return _coins; }
			set { _coins = value; }
		}
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"singlenums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int singlenums
		{
			get { return _singlenums; }
			set { _singlenums = value; }
		}
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"buynums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buynums
		{
			get { return _buynums; }
			set { _buynums = value; }
		}
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"nowaitingnums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int nowaitingnums
		{
			get { return _nowaitingnums; }
			set { _nowaitingnums = value; }
		}
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"loginins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int loginins
		{
			get { return _loginins; }
			set { _loginins = value; }
		}
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"renames", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int renames
		{
			get { return _renames; }
			set { _renames = value; }
		}
		[global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"friendnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int friendnum
		{
			get { return _friendnum; }
			set { _friendnum = value; }
		}
		[global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"waitingnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int waitingnum
		{
			get { return _waitingnum; }
			set { _waitingnum = value; }
		}
		/// <summary>
		/// Like every int here, a nonzero value is written, and a zero is skipped and relies on the
		/// receiver's initializer.
		/// </summary>
		[global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"unreadnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int unreadnum
		{
			get { return _unreadnum; }
			set { _unreadnum = value; }
		}
		[global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"invisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string invisible
		{
			get { return _invisible; }
			set { _invisible = value; }
		}
		[global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"levels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int levels
		{
			get { return _levels; }
			set { _levels = value; }
		}
		[global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"whitecard", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int whitecard
		{
			get { return _whitecard; }
			set { _whitecard = value; }
		}
		[global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"diamonds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int diamonds
		{
			get { return _diamonds; }
			set { _diamonds = value; }
		}
		[global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"viplevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string viplevel
		{
			get { return _viplevel; }
			set { _viplevel = value; }
		}
		[global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"viptime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int viptime
		{
			get { return _viptime; }
			set { _viptime = value; }
		}
		[global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"adid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string adid
		{
			get { return _adid; }
			set { _adid = value; }
		}
		[global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"recordvalue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int recordvalue
		{
			get { return _recordvalue; }
			set { _recordvalue = value; }
		}
		/// <summary>
		/// Tag 37 is the highest in this contract. A new field needs an unused number, because
		/// reusing one makes existing readers decode the new value into the old property.
		/// </summary>
		[global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"isover", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isover
		{
			get { return _isover; }
			set { _isover = value; }
		}
	}

	/// <summary>
	/// Nine fields on tags 1 to 9, so every key fits in one byte. The contract mixes strings,
	/// varint ints and one fixed-size long.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBUserFriends")]
	public class DBUserFriends : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Unknown-field store for this class, separate from DBUserInfo's and created only on
		/// demand.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		private string _friendid = "";
		private string _friendname = "";
		private string _friendimg = "";
		private string _friendmsg = "";
		private long _fmid = default(long);
		private int _msgtype = default(int);
		private string _treename = "";
		private int _victory = default(int);
		private int _failure = default(int);
		/// <summary>
		/// Same role as in DBUserInfo: protobuf-net reaches it through IExtensible to keep
		/// undeclared fields across a read and rewrite.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"friendid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string friendid
		{
			get { return _friendid; }
			set { _friendid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"friendname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string friendname
		{
			get { return _friendname; }
			set { _friendname = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"friendimg", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string friendimg
		{
			get { return _friendimg; }
			set { _friendimg = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"friendmsg", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string friendmsg
		{
			get { return _friendmsg; }
			set { _friendmsg = value; }
		}
		/// <summary>
		/// FixedSize makes this long a fixed64 field: key (5&lt;&lt;3)|1 = 41, followed by exactly
		/// eight little-endian bytes whatever the value. A varint would use one byte for small
		/// numbers and ten for negatives. Changing this DataFormat changes the wire type written
		/// for tag 5, so both sides must use the same setting.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fmid", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long fmid
		{
			get { return _fmid; }
			set { _fmid = value; }
		}
		/// <summary>
		/// Plain varint int on tag 6. Nothing here limits which values are allowed, so any int is
		/// accepted and passed through.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"msgtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int msgtype
		{
			get { return _msgtype; }
			set { _msgtype = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"treename", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string treename
		{
			get { return _treename; }
			set { _treename = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"victory", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int victory
		{
			get { return _victory; }
			set { _victory = value; }
		}
		/// <summary>
		/// The last tag in this contract; like victory it is skipped on write while zero.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"failure", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int failure
		{
			get { return _failure; }
			set { _failure = value; }
		}
	}

	/// <summary>
	/// Fifteen scalar and string fields on tags 1 to 15, plus one repeated nested message on tag
	/// 16.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBBuildingBase")]
	public class DBBuildingBase : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Unknown-field store for this class, created lazily like the others.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		private string _buildingid = "";
		private string _buildingname = "";
		private string _buildingmemo = "";
		private int _buildingtype = default(int);
		private string _modelname = "";
		private int _initlevel = default(int);
		private int _mineral = default(int);
		private int _power = default(int);
		private int _costtime = default(int);
		private int _treeid = default(int);
		private int _poweradd = default(int);
		private int _oreadd = default(int);
		private int _totlelevels = default(int);
		private int _productivity = default(int);
		private int _producttime = default(int);
		/// <summary>
		/// Created once per instance and readonly, so the property never returns null and always
		/// hands out the same list object. protobuf-net fills it by adding items while reading, and
		/// callers change its contents through Add, Remove or Clear.
		/// </summary>
		private readonly List<DBMessageAttachment> _messageattachment = new List<DBMessageAttachment>();
		/// <summary>
		/// Same IExtensible hook as the other contracts, backed by this instance's extensionObject.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buildingid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string buildingid
		{
			get { return _buildingid; }
			set { _buildingid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buildingname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string buildingname
		{
			get { return _buildingname; }
			set { _buildingname = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"buildingmemo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string buildingmemo
		{
			get { return _buildingmemo; }
			set { _buildingmemo = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"buildingtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buildingtype
		{
			get { return _buildingtype; }
			set { _buildingtype = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"modelname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string modelname
		{
			get { return _modelname; }
			set { _modelname = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"initlevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int initlevel
		{
			get { return _initlevel; }
			set { _initlevel = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"mineral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mineral
		{
			get { return _mineral; }
			set { _mineral = value; }
		}
		/// <summary>
		/// Tag numbers are scoped to each contract, so this tag 8 is unrelated to tag 8 in
		/// DBUserInfo even though both properties are named power.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int power
		{
			get { return _power; }
			set { _power = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"costtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costtime
		{
			get { return _costtime; }
			set { _costtime = value; }
		}
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"treeid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int treeid
		{
			get { return _treeid; }
			set { _treeid = value; }
		}
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"poweradd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int poweradd
		{
			get { return _poweradd; }
			set { _poweradd = value; }
		}
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"oreadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int oreadd
		{
			get { return _oreadd; }
			set { _oreadd = value; }
		}
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"totlelevels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int totlelevels
		{
			get { return _totlelevels; }
			set { _totlelevels = value; }
		}
		/// <summary>
		/// Tags 14 and 15 are the last ones here with one-byte keys; the list on tag 16 needs two.
		/// </summary>
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"productivity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int productivity
		{
			get { return _productivity; }
			set { _productivity = value; }
		}
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"producttime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int producttime
		{
			get { return _producttime; }
			set { _producttime = value; }
		}
		/// <summary>
		/// A repeated field has no IsRequired or DefaultValue. Each element is written as its own
		/// entry: key (16&lt;&lt;3)|2 = 130 as bytes 0x82 0x01, then the element's byte length and
		/// body. An empty list writes nothing. Reading into an instance that already holds items,
		/// as Serializer.Merge does, appends rather than replaces, so clear the list first when
		/// replacing contents.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, Name=@"messageattachment", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<global::ElnoRa.DBMessageAttachment> messageattachment
		{
			get { return _messageattachment; }
		}
	}

	/// <summary>
	/// Thirteen fields on tags 1 to 13, numbered in field declaration order. mapy and mapangle
	/// therefore sit at 12 and 13, after seconds, rather than next to mapx and mapz at 4 and 5.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBBuildingCore")]
	public class DBBuildingCore : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Unknown-field store for this class, null until protobuf-net requests it.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		private long _kid = default(long);
		private string _userid = "";
		private int _treeid = default(int);
		private float _mapx = default(float);
		private float _mapz = default(float);
		private int _powerall = default(int);
		private int _protect = default(int);
		private string _status = "";
		private string _productid = "";
		private string _lasttime = "";
		private int _seconds = default(int);
		private float _mapy = default(float);
		private float _mapangle = default(float);
		/// <summary>
		/// IExtensible hook that protobuf-net uses to read and write this instance's undeclared
		/// fields.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		/// <summary>
		/// Fixed64 like fmid: key (1&lt;&lt;3)|1 = 9, then eight bytes. A nonzero kid always costs
		/// nine bytes on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"kid", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long kid
		{
			get { return _kid; }
			set { _kid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userid
		{
			get { return _userid; }
			set { _userid = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"treeid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int treeid
		{
			get { return _treeid; }
			set { _treeid = value; }
		}
		/// <summary>
		/// A float is encoded as fixed32 with four IEEE 754 little-endian bytes, and FixedSize
		/// states that explicitly. The key is (4&lt;&lt;3)|5 = 37, and a value equal to the default
		/// 0 is not written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"mapx", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float mapx
		{
			get { return _mapx; }
			set { _mapx = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"mapz", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float mapz
		{
			get { return _mapz; }
			set { _mapz = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"powerall", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int powerall
		{
			get { return _powerall; }
			set { _powerall = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"protect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int protect
		{
			get { return _protect; }
			set { _protect = value; }
		}
		/// <summary>
		/// Another text field; any set of status values is a matter between writer and reader,
		/// since this class accepts any string.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string status
		{
			get { return _status; }
			set { _status = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"productid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string productid
		{
			get { return _productid; }
			set { _productid = value; }
		}
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"lasttime", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string lasttime
		{
			get { return _lasttime; }
			set { _lasttime = value; }
		}
		/// <summary>
		/// Plain varint int on tag 11. Being a signed int, a negative count would take ten bytes
		/// like any negative TwosComplement value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int seconds
		{
			get { return _seconds; }
			set { _seconds = value; }
		}
		/// <summary>
		/// Same four-byte float encoding on tag 12: key (12&lt;&lt;3)|5 = 101.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"mapy", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float mapy
		{
			get { return _mapy; }
			set { _mapy = value; }
		}
		/// <summary>
		/// Tag 13 float: key (13&lt;&lt;3)|5 = 109 still fits in one byte. As with the other
		/// coordinates, a value of 0 is skipped and reads back as 0 from the initializer.
		/// </summary>
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"mapangle", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float mapangle
		{
			get { return _mapangle; }
			set { _mapangle = value; }
		}
	}
	#endregion
}

#endregion
