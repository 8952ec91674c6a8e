/*
 * Describes, as protobuf-net contracts, one server response: DBResponseMessage is the top-level
 * message, and DBUserEquipmentInfo, DBUserAttackEquipment, DBExperience and DBUserUnit are nested
 * messages it holds either directly or in lists. Each class is a plain property bag with no logic
 * of its own. protobuf-net reads and writes each property by its ProtoMember tag number, so those
 * numbers, not the property names, are the wire contract the sender and reader must share.
 * Optional scalars carry DefaultValue attributes that match their field initializers, so a value
 * equal to the default is left out on write and restored by the initializer on read. Each class
 * keeps an IExtension slot so that fields with tags it does not declare survive a read-then-write
 * round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
using System.Collections.Generic;
namespace ElnoRa
{
#region Messages

/// <summary>
/// Message of fifteen optional fields: five strings, nine varint ints and one fixed-size float.
/// DBResponseMessage carries a list of these under equipmentinfo, tag 12.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBUserEquipmentInfo")]
  public class DBUserEquipmentInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net calls this parameterless constructor to create an instance before reading into
    /// it, so the field initializers below set every default before any tag is decoded.
    /// </summary>
    public DBUserEquipmentInfo() {}
    
    /// <summary>
    /// Starts as the empty string to match the DefaultValue below. An empty value is skipped on
    /// write, and when the field is absent on read the property keeps this initial value instead of
    /// becoming null.
    /// </summary>
    private string _ammocode = "";
    /// <summary>
    /// ProtoMember(1) binds this property to tag 1. IsRequired = false, together with the
    /// DefaultValue, means protobuf-net writes the field only when its value differs from that
    /// default. Name only feeds schema export and never appears in the binary encoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ammocode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ammocode
    {
      get { return _ammocode; }
      set { _ammocode = value; }
    }
    private string _ammotypecode = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ammotypecode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ammotypecode
    {
      get { return _ammotypecode; }
      set { _ammotypecode = value; }
    }
    private string _ammoname = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ammoname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ammoname
    {
      get { return _ammoname; }
      set { _ammoname = value; }
    }
    private int _productspeed = default(int);
    /// <summary>
    /// TwosComplement writes the int as a plain varint, so small non-negative values are short and
    /// negative ones are not. For example, 5 takes one byte and 300 takes two, but -1 takes ten
    /// because it is sign-extended to 64 bits before encoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"productspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int productspeed
    {
      get { return _productspeed; }
      set { _productspeed = value; }
    }
    private int _killvalue = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"killvalue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int killvalue
    {
      get { return _killvalue; }
      set { _killvalue = value; }
    }
    private int _flyspeed = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"flyspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int flyspeed
    {
      get { return _flyspeed; }
      set { _flyspeed = value; }
    }
    private float _explosionrange = default(float);
    /// <summary>
    /// FixedSize on a float selects the 32-bit fixed wire type, so when present this field always
    /// costs four bytes plus a one-byte key. A value of exactly 0 is still omitted, because it
    /// matches the DefaultValue.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"explosionrange", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float explosionrange
    {
      get { return _explosionrange; }
      set { _explosionrange = value; }
    }
    private string _unit = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"unit", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string unit
    {
      get { return _unit; }
      set { _unit = value; }
    }
    private string _ammoicon = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ammoicon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ammoicon
    {
      get { return _ammoicon; }
      set { _ammoicon = value; }
    }
    private int _mineral = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"mineral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int mineral
    {
      get { return _mineral; }
      set { _mineral = value; }
    }
    private int _power = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int power
    {
      get { return _power; }
      set { _power = value; }
    }
    private int _costtime = default(int);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"costtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int costtime
    {
      get { return _costtime; }
      set { _costtime = value; }
    }
    private int _fireangle = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"fireangle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int fireangle
    {
      get { return _fireangle; }
      set { _fireangle = value; }
    }
    private int _reach = default(int);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"reach", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int reach
    {
      get { return _reach; }
      set { _reach = value; }
    }
    private int _ammonum = default(int);
    /// <summary>
    /// Tag 15 is the highest tag whose key fits in one byte: (15 &lt;&lt; 3) | 0 = 120, which is
    /// below 128. Tags from 16 upward, as in DBExperience, need two key bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"ammonum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ammonum
    {
      get { return _ammonum; }
      set { _ammonum = value; }
    }
    /// <summary>
    /// Holds any fields read with tags this class does not declare. It stays null until
    /// protobuf-net asks for it with createIfMissing set, and whatever it holds is written out
    /// again when the message is reserialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// This is an explicit interface member, so it can be reached only through an IExtensible
    /// reference. Extensible.GetExtensionObject creates the store lazily in the field passed by
    /// ref, and returns null when none exists and creation is not requested.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
    /// <summary>
    /// Message of ten varint int fields, all defaulting to 0. It reaches DBResponseMessage through
    /// the single userattack property at tag 13, not through a list. Because 0 is never written, a
    /// reader cannot tell a stat sent as 0 from one that was not sent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBUserAttackEquipment")]
  public class DBUserAttackEquipment : global::ProtoBuf.IExtensible
  {
    public DBUserAttackEquipment() {}
    
    private int _hitrate = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"hitrate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hitrate
    {
      get { return _hitrate; }
      set { _hitrate = value; }
    }
    private int _dodgerate = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dodgerate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int dodgerate
    {
      get { return _dodgerate; }
      set { _dodgerate = value; }
    }
    private int _attack = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"attack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attack
    {
      get { return _attack; }
      set { _attack = value; }
    }
    private int _critcoefficient = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"critcoefficient", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int critcoefficient
    {
      get { return _critcoefficient; }
      set { _critcoefficient = value; }
    }
    private int _repairspeed = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"repairspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int repairspeed
    {
      get { return _repairspeed; }
      set { _repairspeed = value; }
    }
    private int _supplyspeed = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"supplyspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int supplyspeed
    {
      get { return _supplyspeed; }
      set { _supplyspeed = value; }
    }
    private int _armorall = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"armorall", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int armorall
    {
      get { return _armorall; }
      set { _armorall = value; }
    }
    /// <summary>
    /// This productspeed uses tag 8, while the productspeed on DBUserEquipmentInfo uses tag 4. Tags
    /// are scoped to their own message, so the two properties are unrelated on the wire despite the
    /// shared name.
    /// </summary>
    private int _productspeed = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"productspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int productspeed
    {
      get { return _productspeed; }
      set { _productspeed = value; }
    }
    private int _motility = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"motility", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int motility
    {
      get { return _motility; }
      set { _motility = value; }
    }
    private int _arm = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"arm", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int arm
    {
      get { return _arm; }
      set { _arm = value; }
    }
    /// <summary>
    /// Same unknown-field store as in DBUserEquipmentInfo, kept separately for each instance of
    /// this message.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
    /// <summary>
    /// Message of eighteen fields: three strings (experienceid, nextid, treename) and fifteen
    /// varint ints. DBResponseMessage carries a list of these under experiencelist. Nothing in this
    /// class links nextid to another element's experienceid, and no such link is checked when the
    /// message is read.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBExperience")]
  public class DBExperience : global::ProtoBuf.IExtensible
  {
    public DBExperience() {}
    
    private string _experienceid = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"experienceid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string experienceid
    {
      get { return _experienceid; }
      set { _experienceid = value; }
    }
    /// <summary>
    /// Plain varint int with no range enforced, so negative values are legal on the wire; each one
    /// costs ten bytes when written.
    /// </summary>
    private int _levels = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"levels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int levels
    {
      get { return _levels; }
      set { _levels = value; }
    }
    private string _nextid = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"nextid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string nextid
    {
      get { return _nextid; }
      set { _nextid = value; }
    }
    private string _treename = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"treename", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string treename
    {
      get { return _treename; }
      set { _treename = value; }
    }
    private int _slotnum = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"slotnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int slotnum
    {
      get { return _slotnum; }
      set { _slotnum = value; }
    }
    private int _experiencevalue = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"experiencevalue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int experiencevalue
    {
      get { return _experiencevalue; }
      set { _experiencevalue = value; }
    }
    /// <summary>
    /// Each of the -add fields in this class is an independent varint int. Nothing in these
    /// contracts adds them to the matching DBUserAttackEquipment values, such as hitrate.
    /// </summary>
    private int _hitrateadd = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"hitrateadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hitrateadd
    {
      get { return _hitrateadd; }
      set { _hitrateadd = value; }
    }
    private int _dodgerateadd = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"dodgerateadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int dodgerateadd
    {
      get { return _dodgerateadd; }
      set { _dodgerateadd = value; }
    }
    private int _attackadd = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"attackadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attackadd
    {
      get { return _attackadd; }
      set { _attackadd = value; }
    }
    private int _critcoefficientadd = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"critcoefficientadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int critcoefficientadd
    {
      get { return _critcoefficientadd; }
      set { _critcoefficientadd = value; }
    }
    private int _repairadd = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"repairadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int repairadd
    {
      get { return _repairadd; }
      set { _repairadd = value; }
    }
    private int _supplyadd = default(int);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"supplyadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int supplyadd
    {
      get { return _supplyadd; }
      set { _supplyadd = value; }
    }
    private int _armoradd = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"armoradd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int armoradd
    {
      get { return _armoradd; }
      set { _armoradd = value; }
    }
    private int _productadd = default(int);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"productadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int productadd
    {
      get { return _productadd; }
      set { _productadd = value; }
    }
    private int _motility = default(int);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"motility", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int motility
    {
      get { return _motility; }
      set { _motility = value; }
    }
    private int _armadd = default(int);
    /// <summary>
    /// First tag above 15, so its key no longer fits in one byte: (16 &lt;&lt; 3) | 0 = 128, which
    /// encodes as the two-byte varint 0x80 0x01. Every nonzero value in tags 16 to 18 therefore
    /// costs one extra byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"armadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int armadd
    {
      get { return _armadd; }
      set { _armadd = value; }
    }
    private int _experienceadd = default(int);
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"experienceadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int experienceadd
    {
      get { return _experienceadd; }
      set { _experienceadd = value; }
    }
    private int _oreadd = default(int);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"oreadd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int oreadd
    {
      get { return _oreadd; }
      set { _oreadd = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
    /// <summary>
    /// Message of five fields: a fixed 64-bit wid, two strings and two varint ints.
    /// DBResponseMessage holds a list of these under userunit, tag 23.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBUserUnit")]
  public class DBUserUnit : global::ProtoBuf.IExtensible
  {
    public DBUserUnit() {}
    
    private long _wid = default(long);
    /// <summary>
    /// FixedSize on a long selects the 64-bit fixed wire type, so a nonzero wid always takes eight
    /// bytes after its key, whether it is 1 or close to long.MaxValue. A wid of 0 matches the
    /// DefaultValue and is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"wid", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long wid
    {
      get { return _wid; }
      set { _wid = value; }
    }
    private string _unitcode = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"unitcode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string unitcode
    {
      get { return _unitcode; }
      set { _unitcode = value; }
    }
    /// <summary>
    /// Carried as free text, not as a bool. The contract does no parsing, so the reader gets
    /// exactly the string the sender wrote. An empty value cannot be told apart from an absent
    /// field.
    /// </summary>
    private string _isactive = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isactive", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string isactive
    {
      get { return _isactive; }
      set { _isactive = value; }
    }
    private int _unitnum = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"unitnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unitnum
    {
      get { return _unitnum; }
      set { _unitnum = value; }
    }
    /// <summary>
    /// Varint int like unitnum. No arithmetic joins the two fields in this class, so no product of
    /// them is stored or sent.
    /// </summary>
    private int _unitprice = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"unitprice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unitprice
    {
      get { return _unitprice; }
      set { _unitprice = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
    /// <summary>
    /// Top-level response message with thirty tags, numbered 1 to 30 without gaps. Single nested
    /// messages (userinfo, setbuildinginfo, gradetree, userattack) default to null. Repeated fields
    /// are get-only lists created empty with the object, so callers never see a null list. Several
    /// element types appear under two tags: DBBuildingBase (3 and 30), DBAllBuilding (5 and 29),
    /// DBSkillInfo (8 and 17) and BatchInfo (26 and 27). Only the tag decides which list a decoded
    /// item lands in.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DBResponseMessage")]
  public class DBResponseMessage : global::ProtoBuf.IExtensible
  {
    public DBResponseMessage() {}
    
    /// <summary>
    /// Plain string; no fixed set of values is enforced here. If left empty, nothing is written for
    /// tag 1.
    /// </summary>
    private string _result = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Null by default, matching DefaultValue(null). While it is null nothing is written for tag 2,
    /// and after a read it stays null unless the incoming bytes contain that field.
    /// </summary>
    private DBUserInfo _userinfo = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DBUserInfo userinfo
    {
      get { return _userinfo; }
      set { _userinfo = value; }
    }
    /// <summary>
    /// Get-only and readonly, so the list is never replaced. protobuf-net fills it by adding each
    /// decoded element to this instance, which means merging a second payload into the same object
    /// appends to the list rather than overwriting it. Each element is written as its own
    /// length-delimited tag-3 record, so an empty list writes nothing.
    /// </summary>
    private readonly List<DBBuildingBase> _buildingbase = new List<DBBuildingBase>();
    [global::ProtoBuf.ProtoMember(3, Name=@"buildingbase", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBBuildingBase> buildingbase
    {
      get { return _buildingbase; }
    }
  
    private DBBuildingCore _setbuildinginfo = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"setbuildinginfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DBBuildingCore setbuildinginfo
    {
      get { return _setbuildinginfo; }
      set { _setbuildinginfo = value; }
    }
    /// <summary>
    /// Has the same element type as biginfo (tag 29). The two lists are filled independently, and
    /// nothing here keeps their contents in step.
    /// </summary>
    private readonly List<DBAllBuilding> _allbuilding = new List<DBAllBuilding>();
    [global::ProtoBuf.ProtoMember(5, Name=@"allbuilding", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBAllBuilding> allbuilding
    {
      get { return _allbuilding; }
    }
  
    private DBGradeTree _gradetree = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"gradetree", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DBGradeTree gradetree
    {
      get { return _gradetree; }
      set { _gradetree = value; }
    }
    private readonly List<DBAmmoInfo> _ammoinfo = new List<DBAmmoInfo>();
    [global::ProtoBuf.ProtoMember(7, Name=@"ammoinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBAmmoInfo> ammoinfo
    {
      get { return _ammoinfo; }
    }
  
    private readonly List<DBSkillInfo> _skillinfo = new List<DBSkillInfo>();
    [global::ProtoBuf.ProtoMember(8, Name=@"skillinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBSkillInfo> skillinfo
    {
      get { return _skillinfo; }
    }
  
    private string _experienceid = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"experienceid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string experienceid
    {
      get { return _experienceid; }
      set { _experienceid = value; }
    }
    private string _experiencename = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"experiencename", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string experiencename
    {
      get { return _experiencename; }
      set { _experiencename = value; }
    }
    /// <summary>
    /// Repeated string: each entry is written as its own tag-11 record in list order. Entries are
    /// not deduplicated, so the same text added twice is sent twice.
    /// </summary>
    private readonly List<string> _userhaveskill = new List<string>();
    [global::ProtoBuf.ProtoMember(11, Name=@"userhaveskill", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> userhaveskill
    {
      get { return _userhaveskill; }
    }
  
    /// <summary>
    /// Each DBUserEquipmentInfo element is encoded as a length-prefixed sub-message under tag 12,
    /// and tag numbering starts again at 1 inside that element.
    /// </summary>
    private readonly List<DBUserEquipmentInfo> _equipmentinfo = new List<DBUserEquipmentInfo>();
    [global::ProtoBuf.ProtoMember(12, Name=@"equipmentinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBUserEquipmentInfo> equipmentinfo
    {
      get { return _equipmentinfo; }
    }
  
    /// <summary>
    /// The only place DBUserAttackEquipment is used in this file. If left null, tag 13 is omitted
    /// and the reader gets null, not an instance full of zeros.
    /// </summary>
    private DBUserAttackEquipment _userattack = null;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"userattack", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DBUserAttackEquipment userattack
    {
      get { return _userattack; }
      set { _userattack = value; }
    }
    private int _ainums = default(int);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"ainums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ainums
    {
      get { return _ainums; }
      set { _ainums = value; }
    }
    private int _waitingtime = default(int);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"waitingtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int waitingtime
    {
      get { return _waitingtime; }
      set { _waitingtime = value; }
    }
    /// <summary>
    /// Each DBExperience element is written whole, including its own unknown-field store. Inside
    /// it, nonzero values in tags 16 to 18 cost two-byte keys.
    /// </summary>
    private readonly List<DBExperience> _experiencelist = new List<DBExperience>();
    [global::ProtoBuf.ProtoMember(16, Name=@"experiencelist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBExperience> experiencelist
    {
      get { return _experiencelist; }
    }
  
    /// <summary>
    /// Uses the same element type as skillinfo, tag 8. Decoded items are routed only by tag, so
    /// they never mix between the two lists.
    /// </summary>
    private readonly List<DBSkillInfo> _clothinginfo = new List<DBSkillInfo>();
    [global::ProtoBuf.ProtoMember(17, Name=@"clothinginfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBSkillInfo> clothinginfo
    {
      get { return _clothinginfo; }
    }
  
    private int _buyratio = default(int);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"buyratio", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int buyratio
    {
      get { return _buyratio; }
      set { _buyratio = value; }
    }
    private int _baknum = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"baknum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int baknum
    {
      get { return _baknum; }
      set { _baknum = value; }
    }
    private string _bakstr = "";
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"bakstr", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string bakstr
    {
      get { return _bakstr; }
      set { _bakstr = value; }
    }
    private int _maxplayers = default(int);
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"maxplayers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxplayers
    {
      get { return _maxplayers; }
      set { _maxplayers = value; }
    }
    private string _bbsstr = "";
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"bbsstr", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string bbsstr
    {
      get { return _bbsstr; }
      set { _bbsstr = value; }
    }
    /// <summary>
    /// Each DBUserUnit element carries its own wid. No uniqueness is checked across elements, so
    /// duplicates pass through serialization exactly as added.
    /// </summary>
    private readonly List<DBUserUnit> _userunit = new List<DBUserUnit>();
    [global::ProtoBuf.ProtoMember(23, Name=@"userunit", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBUserUnit> userunit
    {
      get { return _userunit; }
    }
  
    /// <summary>
    /// Like the other repeated fields, this list starts empty and can only be filled through Add,
    /// never assigned.
    /// </summary>
    private readonly List<DBUserFriends> _friendlist = new List<DBUserFriends>();
    [global::ProtoBuf.ProtoMember(24, Name=@"friendlist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBUserFriends> friendlist
    {
      get { return _friendlist; }
    }
  
    private readonly List<DBGradeTree> _gradetreelist = new List<DBGradeTree>();
    [global::ProtoBuf.ProtoMember(25, Name=@"gradetreelist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBGradeTree> gradetreelist
    {
      get { return _gradetreelist; }
    }
  
    /// <summary>
    /// Both taskinfo and tasklist (tag 27) are BatchInfo lists. A decoded element goes to one or
    /// the other by tag alone, so a sender that swaps tags 26 and 27 silently swaps the two lists.
    /// </summary>
    private readonly List<BatchInfo> _taskinfo = new List<BatchInfo>();
    [global::ProtoBuf.ProtoMember(26, Name=@"taskinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<BatchInfo> taskinfo
    {
      get { return _taskinfo; }
    }

    private readonly List<BatchInfo> _tasklist = new List<BatchInfo>();
    [global::ProtoBuf.ProtoMember(27, Name=@"tasklist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<BatchInfo> tasklist
    {
      get { return _tasklist; }
    }

    /// <summary>
    /// A stored number, separate from taskinfo and tasklist. It is not computed from either list,
    /// so it need not equal either list's Count.
    /// </summary>
    private int _tasknums = default(int);
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"tasknums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int tasknums
    {
      get { return _tasknums; }
      set { _tasknums = value; }
    }
  
    /// <summary>
    /// Has the same element type as allbuilding (tag 5). Which list an item ends up in depends only
    /// on the tag it was written under.
    /// </summary>
    private readonly List<DBAllBuilding> _biginfo = new List<DBAllBuilding>();
    [global::ProtoBuf.ProtoMember(29, Name=@"biginfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBAllBuilding> biginfo
    {
      get { return _biginfo; }
    }

    /// <summary>
    /// Last tag, 30, which is above 15, so each element's key costs two bytes. New members must
    /// take unused numbers and never reuse one already assigned, because tags are what both sides
    /// match on.
    /// </summary>
    private readonly List<DBBuildingBase> _packagetype = new List<DBBuildingBase>();
    [global::ProtoBuf.ProtoMember(30, Name=@"packagetype", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DBBuildingBase> packagetype
    {
      get { return _packagetype; }
    }
    /// <summary>
    /// Unknown-field store for the top-level message. It lets a reader built against these thirty
    /// tags keep higher tags it does not know and write them back unchanged.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  #endregion
}
  #endregion
