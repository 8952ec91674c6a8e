/*
 * Declares four protobuf-net message contracts: DBAllBuilding, DBGradeTree, DBAmmoInfo and
 * DBSkillInfo. Each is a flat set of optional int, long, float and string fields with no logic
 * beyond plain property get and set. The attributes alone drive serialization: ProtoContract names
 * each message, and each ProtoMember fixes the field number and wire encoding used when writing or
 * reading bytes. The classes don't reference one another and share no state; a value moves from
 * the byte stream into a private backing field through the setter and back out through the getter.
 * Each class implements IExtensible, so fields it doesn't declare survive a read-then-write round
 * trip.
 */
using System;
namespace ElnoRa
{
	using ProtoBuf;

	#region DBAllBuilding
	/// <summary>
	/// The contract name is used when a schema is exported, but the wire bytes carry only field
	/// numbers. Renaming the class or a property leaves existing data readable; renumbering a
	/// member or changing its DataFormat does not.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"DBAllBuilding")]
	public class DBAllBuilding : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds fields read from the stream whose numbers match no ProtoMember below. It stays
		/// null until protobuf-net asks for it with createIfMissing true, so a message with no
		/// unknown fields never allocates one.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// String backing fields start as empty rather than null, matching DefaultValue("") on
		/// their properties. A field absent from the stream leaves the empty string in place, and
		/// an empty string is skipped on write, so both directions agree on one default.
		/// </summary>
		private string _userid = "";
		/// <summary>
		/// Paired with DataFormat.FixedSize on kid, this is written as fixed64: always 8 payload
		/// bytes. For example, kid = 5 costs 1 tag byte plus 8, where a varint would have cost 1
		/// plus 1.
		/// </summary>
		private long _kid = default(long);
		private int _treeid = default(int);
		/// <summary>
		/// Floats go on the wire as 4-byte fixed32 values, the standard protobuf encoding for
		/// float; FixedSize on the property states that explicitly.
		/// </summary>
		private float _mapx = default(float);
		private float _mapz = default(float);
		private int _powerall = default(int);
		private int _protect = default(int);
		private string _buildingid = "";
		private int _levels = default(int);
		private string _buildingname = "";
		private string _buildingmemo = "";
		private int _buildingtype = default(int);
		private string _modelname = "";
		private int _initlevel = default(int);
		private string _status = "";
		private string _productid = "";
		private string _lasttime = "";
		private int _seconds = default(int);
		/// <summary>
		/// Declared among the later fields with field number 19, far from mapx (4) and mapz (5).
		/// The number, not the position in this class, is what goes on the wire, so reordering
		/// declarations changes nothing.
		/// </summary>
		private float _mapy = default(float);
		private float _mapangle = default(float);
		private int _totletime = default(int);
		private int _costtime = default(int);
		private int _poweradd = default(int);
		private int _oreadd = default(int);
		private int _producttime = default(int);
		
		/// <summary>
		/// Explicit IExtensible member that protobuf-net calls while reading and writing.
		/// Extensible.GetExtensionObject returns the existing extensionObject, or creates one and
		/// stores it through the ref argument when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		  { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		
		/// <summary>
		/// Field 1 with wire type 2 (length-delimited) gives the one-byte tag (1 &lt;&lt; 3) | 2 =
		/// 10, followed by the UTF-8 byte length and the bytes. IsRequired = false means a missing
		/// field 1 is accepted and userid keeps its empty string.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userid
		{
			get { return _userid; }
			// No check is made on assignment; whatever is stored here is exactly what the getter
			// hands the serializer.
			set { _userid = value; }
		}
		
		/// <summary>
		/// FixedSize here means wire type 1 and tag (2 &lt;&lt; 3) | 1 = 17. Any peer decoding this
		/// message must also expect fixed64 for field 2 or it will misread the value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"kid", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long kid
		{
			get { return _kid; }
			set { _kid = value; }
		}
		
		/// <summary>
		/// TwosComplement is a plain varint: small non-negative ints are short (300 takes 2 bytes),
		/// but a negative int is sign-extended to 64 bits and always takes 10. ZigZag would shrink
		/// negatives, but would change the bytes existing data holds.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"treeid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int treeid
		{
			get { return _treeid; }
			set { _treeid = value; }
		}
		
		/// <summary>
		/// Tag (4 &lt;&lt; 3) | 5 = 37 marks a 32-bit fixed value, so a written mapx always costs
		/// exactly 5 bytes. A value of 0 equals the DefaultValue and is left out entirely.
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
		/// The identifier sits in field 8 here but in field 2 of DBGradeTree. Numbering is per
		/// message, so the same property name does not imply the same field number across classes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"buildingid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string buildingid
		{
			get { return _buildingid; }
			set { _buildingid = value; }
		}
		
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"levels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int levels
		{
			get { return _levels; }
			set { _levels = value; }
		}
		
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"buildingname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string buildingname
		{
			get { return _buildingname; }
			set { _buildingname = value; }
		}
		
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"buildingmemo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string buildingmemo
		{
			get { return _buildingmemo; }
			set { _buildingmemo = value; }
		}
		
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"buildingtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buildingtype
		{
			get { return _buildingtype; }
			set { _buildingtype = value; }
		}
		
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"modelname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string modelname
		{
			get { return _modelname; }
			set { _modelname = value; }
		}
		
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"initlevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int initlevel
		{
			get { return _initlevel; }
			set { _initlevel = value; }
		}
		
		/// <summary>
		/// Carried as free text; the contract puts no limit on which strings are allowed, and the
		/// value round-trips exactly as set.
		/// </summary>
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string status
		{
			get { return _status; }
			set { _status = value; }
		}
		
		/// <summary>
		/// From field 16 on, the tag no longer fits in one byte: (16 &lt;&lt; 3) | 2 = 130 exceeds
		/// 127, so it is a 2-byte varint. This holds for fields 16 through 25 of this class.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"productid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string productid
		{
			get { return _productid; }
			set { _productid = value; }
		}
		
		/// <summary>
		/// Stored as a string rather than a numeric or date type, so the serializer does no parsing
		/// or conversion; the text is written and read back unchanged.
		/// </summary>
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"lasttime", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string lasttime
		{
			get { return _lasttime; }
			set { _lasttime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int seconds
		{
			get { return _seconds; }
			set { _seconds = value; }
		}
		
		/// <summary>
		/// Field 19 with wire type 5 gives tag (19 &lt;&lt; 3) | 5 = 157, a 2-byte varint. A
		/// non-zero mapy therefore costs 6 bytes against mapx's 5.
		/// </summary>
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"mapy", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float mapy
		{
			get { return _mapy; }
			set { _mapy = value; }
		}
		
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"mapangle", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float mapangle
		{
			get { return _mapangle; }
			set { _mapangle = value; }
		}
		
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"totletime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int totletime
		{
			get { return _totletime; }
			set { _totletime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"costtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costtime
		{
			get { return _costtime; }
			set { _costtime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"poweradd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int poweradd
		{
			get { return _poweradd; }
			set { _poweradd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"oreadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int oreadd
		{
			get { return _oreadd; }
			set { _oreadd = value; }
		}
		
		/// <summary>
		/// Highest field number in this contract. A new member needs an unused number, and must
		/// never reuse one that older data may still hold with another type.
		/// </summary>
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"producttime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int producttime
		{
			get { return _producttime; }
			set { _producttime = value; }
		}
	}
	#endregion
	#region DBGradeTree
	/// <summary>
	/// Twelve optional fields numbered 1 to 12 in declaration order, so every tag fits in one byte.
	/// With no constructor, a new instance holds the initializer defaults until it is set or
	/// deserialized.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"DBGradeTree")]
	public class DBGradeTree : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Per-instance buffer for unknown fields of this message, filled lazily through
		/// GetExtensionObject below in the same way as the other contracts.
		/// </summary>
		private IExtension extensionObject;
		private int _treeid = default(int);
		private string _buildingid = "";
		private int _levels = default(int);
		/// <summary>
		/// Since 0 equals the DefaultValue and is not written, a reader cannot tell a parentid of 0
		/// from one that was never set. The same holds for every int field in these contracts.
		/// </summary>
		private int _parentid = default(int);
		private string _treename = "";
		private int _efficiency = default(int);
		private int _mineral = default(int);
		private int _power = default(int);
		private int _costtime = default(int);
		private int _experience = default(int);
		private int _poweradd = default(int);
		private int _oreadd = default(int);
		
		/// <summary>
		/// Called by protobuf-net for unknown-field storage; the ref argument lets the helper
		/// create extensionObject on first need and reuse it afterwards.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		  { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		
		/// <summary>
		/// Field 1 here is an int, while field 1 of DBAllBuilding is the string userid. Decoding
		/// one message's bytes as the other would pair fields by number and mismatch their types.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"treeid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int treeid
		{
			get { return _treeid; }
			set { _treeid = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buildingid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string buildingid
		{
			get { return _buildingid; }
			set { _buildingid = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"levels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int levels
		{
			get { return _levels; }
			set { _levels = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"parentid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int parentid
		{
			get { return _parentid; }
			set { _parentid = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"treename", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string treename
		{
			get { return _treename; }
			set { _treename = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"efficiency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int efficiency
		{
			get { return _efficiency; }
			set { _efficiency = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"mineral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mineral
		{
			get { return _mineral; }
			set { _mineral = value; }
		}
		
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
		
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int experience
		{
			get { return _experience; }
			set { _experience = value; }
		}
		
		/// <summary>
		/// poweradd and oreadd are fields 11 and 12 here, but 23 and 24 in DBAllBuilding. Moving
		/// values between the two classes has to go through the properties, not through shared
		/// bytes.
		/// </summary>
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
	}
	#endregion

	#region DBAmmoInfo
	/// <summary>
	/// Sixteen optional fields numbered 1 to 16; explosionrange is the only float, and the rest are
	/// ints and strings.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"DBAmmoInfo")]
	public class DBAmmoInfo : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		private string _ammocode = "";
		private string _ammotypecode = "";
		private string _ammoname = "";
		private int _productspeed = default(int);
		private int _killvalue = default(int);
		private int _flyspeed = default(int);
		/// <summary>
		/// The 4-byte encoding stores the float bits exactly, so a value reads back bit-for-bit as
		/// assigned; any rounding happened when it was first converted to float.
		/// </summary>
		private float _explosionrange = default(float);
		private string _unit = "";
		private string _ammoicon = "";
		private int _mineral = default(int);
		private int _power = default(int);
		private int _costtime = default(int);
		private int _fireangle = default(int);
		private int _reach = default(int);
		private string _ammotypename = "";
		private string _ammomemo = "";
		
		/// <summary>
		/// Same lazy unknown-field hook as the other contracts; it touches only this instance's
		/// extensionObject.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		  { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ammocode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ammocode
		{
			get { return _ammocode; }
			set { _ammocode = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ammotypecode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ammotypecode
		{
			get { return _ammotypecode; }
			set { _ammotypecode = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ammoname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ammoname
		{
			get { return _ammoname; }
			set { _ammoname = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"productspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int productspeed
		{
			get { return _productspeed; }
			set { _productspeed = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"killvalue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int killvalue
		{
			get { return _killvalue; }
			set { _killvalue = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"flyspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int flyspeed
		{
			get { return _flyspeed; }
			set { _flyspeed = value; }
		}
		
		/// <summary>
		/// Tag (7 &lt;&lt; 3) | 5 = 61 fits one byte, so a non-zero explosionrange costs 5 bytes; 0
		/// is skipped because it matches the DefaultValue.
		/// </summary>
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"explosionrange", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float explosionrange
		{
			get { return _explosionrange; }
			set { _explosionrange = value; }
		}
		
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"unit", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string unit
		{
			get { return _unit; }
			set { _unit = value; }
		}
		
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ammoicon", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ammoicon
		{
			get { return _ammoicon; }
			set { _ammoicon = value; }
		}
		
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"mineral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mineral
		{
			get { return _mineral; }
			set { _mineral = value; }
		}
		
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int power
		{
			get { return _power; }
			set { _power = value; }
		}
		
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"costtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costtime
		{
			get { return _costtime; }
			set { _costtime = value; }
		}
		
		/// <summary>
		/// Whole degrees only, since the type is int. Under TwosComplement a negative angle takes
		/// 10 bytes on the wire, against 1 or 2 for small positive ones.
		/// </summary>
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"fireangle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int fireangle
		{
			get { return _fireangle; }
			set { _fireangle = value; }
		}
		
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"reach", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int reach
		{
			get { return _reach; }
			set { _reach = value; }
		}
		
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"ammotypename", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ammotypename
		{
			get { return _ammotypename; }
			set { _ammotypename = value; }
		}
		
		/// <summary>
		/// Field 16 is the last in this class and the first to need a 2-byte tag: (16 &lt;&lt; 3) |
		/// 2 = 130.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"ammomemo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ammomemo
		{
			get { return _ammomemo; }
			set { _ammomemo = value; }
		}
	}
	#endregion
	#region DBSkillInfo
	/// <summary>
	/// 26 optional fields numbered 1 to 26 in declaration order, mostly int adjustments plus string
	/// identifiers; there are no float or long members.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"DBSkillInfo")]
	public class DBSkillInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Buffers fields whose numbers exceed 26 or otherwise match no member here, so a newer
		/// sender's extra data survives being read and written again.
		/// </summary>
		private IExtension extensionObject;
		private string _skillid = "";
		private string _skilltypeid = "";
		private string _skillname = "";
		private int _studylevel = default(int);
		private int _mineral = default(int);
		private int _power = default(int);
		private int _costtime = default(int);
		private string _resultname = "";
		/// <summary>
		/// The add values are whole ints with no scale stated in this contract. Whatever unit they
		/// use, only the integer is carried, and 0 is omitted on write.
		/// </summary>
		private int _hitrateadd = default(int);
		private int _dodgerateadd = default(int);
		private int _attackadd = default(int);
		private int _critcoefficientadd = default(int);
		private int _repairadd = default(int);
		private int _supplyadd = default(int);
		private int _armoradd = default(int);
		private int _productadd = default(int);
		private int _motility = default(int);
		private int _armadd = default(int);
		private int _experienceadd = default(int);
		private int _oreadd = default(int);
		private string _unit = "";
		private string _skilltypename = "";
		private string _skilltypememo = "";
		private string _clothing = "";
		private int _slotcode = default(int);
		private string _weaponid = "";
		
		/// <summary>
		/// Lets protobuf-net fetch or lazily create this instance's extensionObject while reading
		/// or writing.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		  { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"skillid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string skillid
		{
			get { return _skillid; }
			set { _skillid = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skilltypeid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string skilltypeid
		{
			get { return _skilltypeid; }
			set { _skilltypeid = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"skillname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string skillname
		{
			get { return _skillname; }
			set { _skillname = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"studylevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int studylevel
		{
			get { return _studylevel; }
			set { _studylevel = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"mineral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int mineral
		{
			get { return _mineral; }
			set { _mineral = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int power
		{
			get { return _power; }
			set { _power = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"costtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int costtime
		{
			get { return _costtime; }
			set { _costtime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"resultname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string resultname
		{
			get { return _resultname; }
			set { _resultname = value; }
		}
		
		/// <summary>
		/// Field 9, tag (9 &lt;&lt; 3) | 0 = 72 for a varint, one byte. Through field 15 every
		/// member of this class keeps a one-byte tag.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"hitrateadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hitrateadd
		{
			get { return _hitrateadd; }
			set { _hitrateadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"dodgerateadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int dodgerateadd
		{
			get { return _dodgerateadd; }
			set { _dodgerateadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"attackadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int attackadd
		{
			get { return _attackadd; }
			set { _attackadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"critcoefficientadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int critcoefficientadd
		{
			get { return _critcoefficientadd; }
			set { _critcoefficientadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"repairadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int repairadd
		{
			get { return _repairadd; }
			set { _repairadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"supplyadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int supplyadd
		{
			get { return _supplyadd; }
			set { _supplyadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"armoradd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int armoradd
		{
			get { return _armoradd; }
			set { _armoradd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"productadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int productadd
		{
			get { return _productadd; }
			set { _productadd = value; }
		}
		
		/// <summary>
		/// Field 17, the second in this class past the one-byte tag limit: (17 &lt;&lt; 3) | 0 =
		/// 136 needs 2 bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"motility", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int motility
		{
			get { return _motility; }
			set { _motility = value; }
		}
		
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"armadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int armadd
		{
			get { return _armadd; }
			set { _armadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"experienceadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int experienceadd
		{
			get { return _experienceadd; }
			set { _experienceadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"oreadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int oreadd
		{
			get { return _oreadd; }
			set { _oreadd = value; }
		}
		
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"unit", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string unit
		{
			get { return _unit; }
			set { _unit = value; }
		}
		
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"skilltypename", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string skilltypename
		{
			get { return _skilltypename; }
			set { _skilltypename = value; }
		}
		
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"skilltypememo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string skilltypememo
		{
			get { return _skilltypememo; }
			set { _skilltypememo = value; }
		}
		
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"clothing", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string clothing
		{
			get { return _clothing; }
			set { _clothing = value; }
		}
		
		/// <summary>
		/// A slot code of 0 is the default and is omitted on write. Reading it back yields 0 from
		/// the initializer, indistinguishable from an absent field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"slotcode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int slotcode
		{
			get { return _slotcode; }
			set { _slotcode = value; }
		}
		
		/// <summary>
		/// Last field: (26 &lt;&lt; 3) | 2 = 210 as a 2-byte tag, then the UTF-8 length and bytes.
		/// An empty weaponid is not written at all.
		/// </summary>
		[global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"weaponid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string weaponid
		{
			get { return _weaponid; }
			set { _weaponid = value; }
		}
	}
	#endregion
}
