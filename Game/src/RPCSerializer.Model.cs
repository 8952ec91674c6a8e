public sealed partial class RPCSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// The message types this model knows; a type's key is its index here. Serialize and
	/// Deserialize below switch on the same numbers, so the three must change together.
	/// </summary>
	private static readonly System.Type[] knownTypes = new System.Type[] {
		typeof(ElnoRa.DBResponseMessage),
		typeof(ElnoRa.ResponseMessage),
		typeof(ElnoRa.RPCMessage),
		typeof(ElnoRa.RequestMessage),
		typeof(ElnoRa.Room),
		typeof(ElnoRa.RoomList),
		typeof(ElnoRa.DBUserInfo),
		typeof(ElnoRa.DBBuildingBase),
		typeof(ElnoRa.DBBuildingCore),
		typeof(ElnoRa.DBAllBuilding),
		typeof(ElnoRa.DBGradeTree),
		typeof(ElnoRa.DBAmmoInfo),
		typeof(ElnoRa.DBSkillInfo),
		typeof(ElnoRa.DBUserEquipmentInfo),
		typeof(ElnoRa.DBUserAttackEquipment),
		typeof(ElnoRa.DBExperience),
		typeof(ElnoRa.DBUserUnit),
		typeof(ElnoRa.DBUserFriends),
		typeof(ElnoRa.BatchInfo),
		typeof(ElnoRa.DBMessageAttachment)
	};

	/// <summary>
	/// -1 for a type this model cannot write; TypeModel then reports it as unexpected.
	/// </summary>
	protected override int GetKeyImpl(System.Type key)
	{
		// Array.IndexOf compares with Type.Equals, so only an exactly listed type matches. For
		// example, typeof(ElnoRa.Room) gives 4, while a class derived from Room, or any unlisted
		// type, gives -1. The returned key is the number that Serialize and Deserialize switch on.
		return System.Array.IndexOf(knownTypes, key);
	}

	/// <summary>
	/// Reached through TypeModel with the key that GetKeyImpl produced. Each case casts value back
	/// to the type at that index and hands it to the matching private Write overload. That overload
	/// writes the message's fields; nested messages get their length framing from StartSubItem
	/// inside the overloads.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
	{
		// The case numbers mirror the order of knownTypes. Inserting a type in the middle of that
		// array shifts every later key, so these cases and the ones in Deserialize must be
		// renumbered along with it.
		switch(key)
		{
		// Every case returns at once, so no case falls through to the next. The cast holds for any
		// key GetKeyImpl produced, because that key was derived from value's own exact type.
		case 0: Write((ElnoRa.DBResponseMessage)value, dest); return;
		case 1: Write((ElnoRa.ResponseMessage)value, dest); return;
		case 2: Write((ElnoRa.RPCMessage)value, dest); return;
		case 3: Write((ElnoRa.RequestMessage)value, dest); return;
		case 4: Write((ElnoRa.Room)value, dest); return;
		case 5: Write((ElnoRa.RoomList)value, dest); return;
		case 6: Write((ElnoRa.DBUserInfo)value, dest); return;
		case 7: Write((ElnoRa.DBBuildingBase)value, dest); return;
		case 8: Write((ElnoRa.DBBuildingCore)value, dest); return;
		case 9: Write((ElnoRa.DBAllBuilding)value, dest); return;
		case 10: Write((ElnoRa.DBGradeTree)value, dest); return;
		case 11: Write((ElnoRa.DBAmmoInfo)value, dest); return;
		case 12: Write((ElnoRa.DBSkillInfo)value, dest); return;
		case 13: Write((ElnoRa.DBUserEquipmentInfo)value, dest); return;
		case 14: Write((ElnoRa.DBUserAttackEquipment)value, dest); return;
		case 15: Write((ElnoRa.DBExperience)value, dest); return;
		case 16: Write((ElnoRa.DBUserUnit)value, dest); return;
		case 17: Write((ElnoRa.DBUserFriends)value, dest); return;
		case 18: Write((ElnoRa.BatchInfo)value, dest); return;
		case 19: Write((ElnoRa.DBMessageAttachment)value, dest); return;
		// Only a key outside 0 to 19 lands here. The type of value, or null when value is null, is
		// passed along so the thrown error can name what was offered.
		default: ProtoBuf.Meta.TypeModel.ThrowUnexpectedType(value == null ? null : value.GetType()); return;
		}
	}

	/// <summary>
	/// Reads into value when given, else into a new instance, and returns it. Fields already set
	/// on value and absent from the stream keep their values, as protobuf merging requires.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
	{
		// Unlike Serialize, these cases return what Read produced. Read allocates a new instance
		// when value is null, and the caller needs that instance back.
		switch(key)
		{
		// Casting a null value to DBResponseMessage succeeds, so null reaches Read unchanged, and
		// Read then allocates the object.
		case 0: return Read((ElnoRa.DBResponseMessage)value, source);
		case 1: return Read((ElnoRa.ResponseMessage)value, source);
		case 2: return Read((ElnoRa.RPCMessage)value, source);
		case 3: return Read((ElnoRa.RequestMessage)value, source);
		case 4: return Read((ElnoRa.Room)value, source);
		case 5: return Read((ElnoRa.RoomList)value, source);
		case 6: return Read((ElnoRa.DBUserInfo)value, source);
		case 7: return Read((ElnoRa.DBBuildingBase)value, source);
		case 8: return Read((ElnoRa.DBBuildingCore)value, source);
		case 9: return Read((ElnoRa.DBAllBuilding)value, source);
		case 10: return Read((ElnoRa.DBGradeTree)value, source);
		case 11: return Read((ElnoRa.DBAmmoInfo)value, source);
		case 12: return Read((ElnoRa.DBSkillInfo)value, source);
		case 13: return Read((ElnoRa.DBUserEquipmentInfo)value, source);
		case 14: return Read((ElnoRa.DBUserAttackEquipment)value, source);
		case 15: return Read((ElnoRa.DBExperience)value, source);
		case 16: return Read((ElnoRa.DBUserUnit)value, source);
		case 17: return Read((ElnoRa.DBUserFriends)value, source);
		case 18: return Read((ElnoRa.BatchInfo)value, source);
		case 19: return Read((ElnoRa.DBMessageAttachment)value, source);
		// A key outside the table yields null instead of throwing, so the caller, not this method,
		// decides how an unknown key is reported.
		default: return null;
		}
	}

	/// <summary>
	/// Writes every set field of a DBUserInfo in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBUserInfo obj, ProtoBuf.ProtoWriter writer)
	{
		// The guard compares exact runtime types. A subclass of DBUserInfo that reaches this
		// method is rejected rather than written with only the base fields. Every Write overload
		// below starts with the same check.
		if(obj.GetType() != typeof(ElnoRa.DBUserInfo)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBUserInfo), obj.GetType());
		// A string field is sent only when it is neither null nor empty, so the receiver cannot
		// tell null from "": both leave its userid as it was before the read. The two nested ifs
		// act as a single && test.
		string  userid = obj.userid;
			if(userid != null)
			if(userid != "")
		{
			// A header is the varint of (field number << 3) | wire type. For field 1 with the
			// length-delimited String type (2), that is 10, one byte 0x0A. It is followed by the
			// UTF-8 byte length and the bytes, so "abc" becomes 0A 03 61 62 63.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(userid, writer);
		}
		string  username = obj.username;
			if(username != null)
			if(username != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(username, writer);
		}
		string  password = obj.password;
			if(password != null)
			if(password != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(password, writer);
		}
		string  isonline = obj.isonline;
			if(isonline != null)
			if(isonline != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(isonline, writer);
		}
		// An int field is skipped when it is zero. A positive value costs one varint byte up to
		// 127 and two up to 16383, while a negative int32 written as a varint takes ten bytes.
		int  energy = obj.energy;
			if(energy != default(int)) {
			// Worked example: energy 300 gives the tag (5 << 3) | 0 = 40 (0x28), then the varint
			// 0xAC 0x02. That is because 300 = 2 * 128 + 44, and the first byte carries the
			// continuation bit, so 44 + 128 = 172 (0xAC).
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(energy, writer);
		}
		int  energyvalue = obj.energyvalue;
			if(energyvalue != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(energyvalue, writer);
		}
		int  oreprice = obj.oreprice;
			if(oreprice != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(oreprice, writer);
		}
		int  power = obj.power;
			if(power != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(power, writer);
		}
		int  experience = obj.experience;
			if(experience != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(experience, writer);
		}
		int  messagenum = obj.messagenum;
			if(messagenum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(messagenum, writer);
		}
		string  registerip = obj.registerip;
			if(registerip != null)
			if(registerip != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(registerip, writer);
		}
		string  registertimer = obj.registertimer;
			if(registertimer != null)
			if(registertimer != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(registertimer, writer);
		}
		string  lasttime = obj.lasttime;
			if(lasttime != null)
			if(lasttime != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(lasttime, writer);
		}
		string  isstop = obj.isstop;
			if(isstop != null)
			if(isstop != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(isstop, writer);
		}
		int  slots = obj.slots;
			if(slots != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(slots, writer);
		}
		int  doublenum = obj.doublenum;
			if(doublenum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(doublenum, writer);
		}
		int  newstatus = obj.newstatus;
			if(newstatus != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(newstatus, writer);
		}
		string  freedate = obj.freedate;
			if(freedate != null)
			if(freedate != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(freedate, writer);
		}
		// A bool goes out as Variant 1 only when it is true; false is omitted. A receiver reading
		// into an object whose isfree is already true therefore keeps true.
		bool  isfree = obj.isfree;
			if(isfree != default(bool)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isfree, writer);
		}
		// From field 16 upward the tag needs two bytes. Field 20 as Variant is 160, sent as 0xA0
		// 0x01. Field numbers 1 to 15 fit in one byte.
		int  coins = obj.coins;
			if(coins != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(coins, writer);
		}
		int  singlenums = obj.singlenums;
			if(singlenums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(singlenums, writer);
		}
		int  buynums = obj.buynums;
			if(buynums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(buynums, writer);
		}
		int  nowaitingnums = obj.nowaitingnums;
			if(nowaitingnums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(nowaitingnums, writer);
		}
		int  loginins = obj.loginins;
			if(loginins != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(loginins, writer);
		}
		int  renames = obj.renames;
			if(renames != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(renames, writer);
		}
		int  friendnum = obj.friendnum;
			if(friendnum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(26, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(friendnum, writer);
		}
		int  waitingnum = obj.waitingnum;
			if(waitingnum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(27, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(waitingnum, writer);
		}
		int  unreadnum = obj.unreadnum;
			if(unreadnum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(28, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(unreadnum, writer);
		}
		string  invisible = obj.invisible;
			if(invisible != null)
			if(invisible != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(29, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(invisible, writer);
		}
		int  levels = obj.levels;
			if(levels != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(levels, writer);
		}
		int  whitecard = obj.whitecard;
			if(whitecard != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(31, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(whitecard, writer);
		}
		int  diamonds = obj.diamonds;
			if(diamonds != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(32, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(diamonds, writer);
		}
		string  viplevel = obj.viplevel;
			if(viplevel != null)
			if(viplevel != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(33, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(viplevel, writer);
		}
		int  viptime = obj.viptime;
			if(viptime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(34, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(viptime, writer);
		}
		string  adid = obj.adid;
			if(adid != null)
			if(adid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(35, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(adid, writer);
		}
		int  recordvalue = obj.recordvalue;
			if(recordvalue != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(36, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(recordvalue, writer);
		}
		// Field 37, the highest in this type, has the tag (37 << 3) | 0 = 296, sent as 0xA8 0x02.
		// A true isover therefore costs three bytes on the wire.
		bool  isover = obj.isover;
			if(isover != default(bool)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(37, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isover, writer);
		}
		// This call comes after all known fields, so anything Read kept under numbers this
		// contract does not declare is sent back out unchanged. Protobuf readers accept fields in
		// any order, so placing them last does not disturb the known fields.
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBBuildingBase in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBBuildingBase obj, ProtoBuf.ProtoWriter writer)
	{
		// DBBuildingBase is both a top-level type (key 7) and the item type that
		// Read(DBResponseMessage) builds for fields 3 and 30. The exact-type guard covers both
		// routes.
		if(obj.GetType() != typeof(ElnoRa.DBBuildingBase)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBBuildingBase), obj.GetType());
		// buildingid, as field 1, is written first. If nothing at all is set, the body is empty
		// apart from any kept unknown fields, which is a valid zero-length message.
		string  buildingid = obj.buildingid;
			if(buildingid != null)
			if(buildingid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingid, writer);
		}
		string  buildingname = obj.buildingname;
			if(buildingname != null)
			if(buildingname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingname, writer);
		}
		string  buildingmemo = obj.buildingmemo;
			if(buildingmemo != null)
			if(buildingmemo != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingmemo, writer);
		}
		// buildingtype is field 4 as Variant, with tag 0x20. A type of 3 is sent as 20 03; a type
		// of 0 is not sent at all.
		int  buildingtype = obj.buildingtype;
			if(buildingtype != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(buildingtype, writer);
		}
		string  modelname = obj.modelname;
			if(modelname != null)
			if(modelname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(modelname, writer);
		}
		int  initlevel = obj.initlevel;
			if(initlevel != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(initlevel, writer);
		}
		int  mineral = obj.mineral;
			if(mineral != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(mineral, writer);
		}
		int  power = obj.power;
			if(power != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(power, writer);
		}
		int  costtime = obj.costtime;
			if(costtime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(costtime, writer);
		}
		int  treeid = obj.treeid;
			if(treeid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(treeid, writer);
		}
		int  poweradd = obj.poweradd;
			if(poweradd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(poweradd, writer);
		}
		int  oreadd = obj.oreadd;
			if(oreadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(oreadd, writer);
		}
		int  totlelevels = obj.totlelevels;
			if(totlelevels != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(totlelevels, writer);
		}
		int  productivity = obj.productivity;
			if(productivity != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(productivity, writer);
		}
		int  producttime = obj.producttime;
			if(producttime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(producttime, writer);
		}
		// A null list writes nothing, and so does an empty one, because the loop has no items.
		// Either way the receiver's own list is left as it was.
		System.Collections.Generic.List<ElnoRa.DBMessageAttachment> messageattachmentList = obj.messageattachment;
			if(messageattachmentList != null)
			foreach(ElnoRa.DBMessageAttachment messageattachmentItem in messageattachmentList) {
			// Each item is a separate field 16 entry, not one packed block. The tag (16 << 3) | 2
			// = 130 takes two bytes, 0x82 0x01, and is repeated before every item.
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.String, writer);
			// StartSubItem opens a length-delimited body for the item. The token it returns must
			// go to the matching EndSubItem below, which completes the length framing once the
			// item's size is known.
			ProtoBuf.SubItemToken messageattachmentItemToken = ProtoBuf.ProtoWriter.StartSubItem(messageattachmentItem, writer);
			// This recursion into Write(DBMessageAttachment) runs that overload's exact-type guard
			// on every item, since this path does not go through GetKeyImpl.
			Write(messageattachmentItem, writer);
			// The sub-item must be closed with the same token before the next header is written. A
			// missing or swapped EndSubItem would leave the outer message's framing wrong.
			ProtoBuf.ProtoWriter.EndSubItem(messageattachmentItemToken, writer);
		}
		// Unknown fields of the building itself go last, after its attachments, and sit outside
		// every item's sub-item.
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBBuildingCore in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBBuildingCore obj, ProtoBuf.ProtoWriter writer)
	{
		// DBBuildingCore shares many field names with DBAllBuilding but not their numbers: kid is
		// field 1 here and field 2 there. The two layouts are therefore not interchangeable on the
		// wire.
		if(obj.GetType() != typeof(ElnoRa.DBBuildingCore)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBBuildingCore), obj.GetType());
		// A long uses Fixed64: always 8 little-endian bytes after the tag (1 << 3) | 1 = 9. So kid
		// 5 and a kid near long.MaxValue both cost 9 bytes. Zero is not sent.
		long  kid = obj.kid;
			if(kid != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(kid, writer);
		}
		string  userid = obj.userid;
			if(userid != null)
			if(userid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(userid, writer);
		}
		int  treeid = obj.treeid;
			if(treeid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(treeid, writer);
		}
		// Floats go out as Fixed32: 4 bytes after the tag (4 << 3) | 5 = 37 (0x25), so 1.0f
		// becomes 00 00 80 3F. The != test sends NaN, because NaN compares unequal to 0, but skips
		// -0.0f, which compares equal to 0.
		float  mapx = obj.mapx;
			if(mapx != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapx, writer);
		}
		float  mapz = obj.mapz;
			if(mapz != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapz, writer);
		}
		int  powerall = obj.powerall;
			if(powerall != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(powerall, writer);
		}
		int  protect = obj.protect;
			if(protect != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(protect, writer);
		}
		string  status = obj.status;
			if(status != null)
			if(status != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(status, writer);
		}
		string  productid = obj.productid;
			if(productid != null)
			if(productid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(productid, writer);
		}
		string  lasttime = obj.lasttime;
			if(lasttime != null)
			if(lasttime != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(lasttime, writer);
		}
		int  seconds = obj.seconds;
			if(seconds != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(seconds, writer);
		}
		// mapy and mapangle are fields 12 and 13, so they are written after seconds rather than
		// next to mapx and mapz. The tag for mapy is (12 << 3) | 5 = 101 (0x65).
		float  mapy = obj.mapy;
			if(mapy != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapy, writer);
		}
		float  mapangle = obj.mapangle;
			if(mapangle != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapangle, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBAllBuilding in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBAllBuilding obj, ProtoBuf.ProtoWriter writer)
	{
		// DBAllBuilding puts userid first and kid second, the reverse of DBBuildingCore.
		// Read(DBAllBuilding) uses the same numbering as this method, so a change to one side must
		// be made on both.
		if(obj.GetType() != typeof(ElnoRa.DBAllBuilding)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBAllBuilding), obj.GetType());
		string  userid = obj.userid;
			if(userid != null)
			if(userid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(userid, writer);
		}
		// Field 2 as Fixed64 has the tag (2 << 3) | 1 = 17 (0x11), followed by the 8 bytes of kid.
		long  kid = obj.kid;
			if(kid != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(kid, writer);
		}
		int  treeid = obj.treeid;
			if(treeid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(treeid, writer);
		}
		float  mapx = obj.mapx;
			if(mapx != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapx, writer);
		}
		float  mapz = obj.mapz;
			if(mapz != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapz, writer);
		}
		int  powerall = obj.powerall;
			if(powerall != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(powerall, writer);
		}
		int  protect = obj.protect;
			if(protect != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(protect, writer);
		}
		string  buildingid = obj.buildingid;
			if(buildingid != null)
			if(buildingid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingid, writer);
		}
		// A levels value of 0 is not sent. The receiving object then keeps whatever levels it
		// already held, which for a fresh object is what its constructor left.
		int  levels = obj.levels;
			if(levels != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(levels, writer);
		}
		string  buildingname = obj.buildingname;
			if(buildingname != null)
			if(buildingname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingname, writer);
		}
		string  buildingmemo = obj.buildingmemo;
			if(buildingmemo != null)
			if(buildingmemo != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingmemo, writer);
		}
		int  buildingtype = obj.buildingtype;
			if(buildingtype != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(buildingtype, writer);
		}
		string  modelname = obj.modelname;
			if(modelname != null)
			if(modelname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(modelname, writer);
		}
		int  initlevel = obj.initlevel;
			if(initlevel != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(initlevel, writer);
		}
		string  status = obj.status;
			if(status != null)
			if(status != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(status, writer);
		}
		string  productid = obj.productid;
			if(productid != null)
			if(productid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(productid, writer);
		}
		string  lasttime = obj.lasttime;
			if(lasttime != null)
			if(lasttime != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(lasttime, writer);
		}
		int  seconds = obj.seconds;
			if(seconds != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(seconds, writer);
		}
		float  mapy = obj.mapy;
			if(mapy != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapy, writer);
		}
		// Fields 19 and 20 are floats, so their two-byte tags are 157 (0x9D 0x01) and 165 (0xA5
		// 0x01). Each such float field costs 6 bytes in total.
		float  mapangle = obj.mapangle;
			if(mapangle != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(mapangle, writer);
		}
		int  totletime = obj.totletime;
			if(totletime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(totletime, writer);
		}
		int  costtime = obj.costtime;
			if(costtime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(costtime, writer);
		}
		int  poweradd = obj.poweradd;
			if(poweradd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(poweradd, writer);
		}
		int  oreadd = obj.oreadd;
			if(oreadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(oreadd, writer);
		}
		int  producttime = obj.producttime;
			if(producttime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(producttime, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBGradeTree in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBGradeTree obj, ProtoBuf.ProtoWriter writer)
	{
		// DBGradeTree is written with scalar fields only, so this overload never opens a sub-item.
		if(obj.GetType() != typeof(ElnoRa.DBGradeTree)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBGradeTree), obj.GetType());
		// A treeid of 0 cannot be told apart from unset: it is skipped, and the reader leaves its
		// own treeid as it is.
		int  treeid = obj.treeid;
			if(treeid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(treeid, writer);
		}
		string  buildingid = obj.buildingid;
			if(buildingid != null)
			if(buildingid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingid, writer);
		}
		int  levels = obj.levels;
			if(levels != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(levels, writer);
		}
		int  parentid = obj.parentid;
			if(parentid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(parentid, writer);
		}
		string  treename = obj.treename;
			if(treename != null)
			if(treename != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(treename, writer);
		}
		int  efficiency = obj.efficiency;
			if(efficiency != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(efficiency, writer);
		}
		int  mineral = obj.mineral;
			if(mineral != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(mineral, writer);
		}
		int  power = obj.power;
			if(power != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(power, writer);
		}
		int  costtime = obj.costtime;
			if(costtime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(costtime, writer);
		}
		int  experience = obj.experience;
			if(experience != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(experience, writer);
		}
		int  poweradd = obj.poweradd;
			if(poweradd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(poweradd, writer);
		}
		int  oreadd = obj.oreadd;
			if(oreadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(oreadd, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBAmmoInfo in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBAmmoInfo obj, ProtoBuf.ProtoWriter writer)
	{
		// DBAmmoInfo and DBUserEquipmentInfo agree on fields 1 to 14, with the same names, numbers
		// and wire types. They differ from field 15 on: ammotypename and ammomemo here, ammonum
		// there.
		if(obj.GetType() != typeof(ElnoRa.DBAmmoInfo)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBAmmoInfo), obj.GetType());
		string  ammocode = obj.ammocode;
			if(ammocode != null)
			if(ammocode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammocode, writer);
		}
		string  ammotypecode = obj.ammotypecode;
			if(ammotypecode != null)
			if(ammotypecode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammotypecode, writer);
		}
		string  ammoname = obj.ammoname;
			if(ammoname != null)
			if(ammoname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammoname, writer);
		}
		int  productspeed = obj.productspeed;
			if(productspeed != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(productspeed, writer);
		}
		int  killvalue = obj.killvalue;
			if(killvalue != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(killvalue, writer);
		}
		int  flyspeed = obj.flyspeed;
			if(flyspeed != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(flyspeed, writer);
		}
		// explosionrange is the only float in this type. A range of 0 is not sent; a range of 0.5f
		// is sent as the 4 bytes 00 00 00 3F.
		float  explosionrange = obj.explosionrange;
			if(explosionrange != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(explosionrange, writer);
		}
		string  unit = obj.unit;
			if(unit != null)
			if(unit != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(unit, writer);
		}
		string  ammoicon = obj.ammoicon;
			if(ammoicon != null)
			if(ammoicon != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammoicon, writer);
		}
		int  mineral = obj.mineral;
			if(mineral != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(mineral, writer);
		}
		int  power = obj.power;
			if(power != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(power, writer);
		}
		int  costtime = obj.costtime;
			if(costtime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(costtime, writer);
		}
		int  fireangle = obj.fireangle;
			if(fireangle != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(fireangle, writer);
		}
		int  reach = obj.reach;
			if(reach != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(reach, writer);
		}
		string  ammotypename = obj.ammotypename;
			if(ammotypename != null)
			if(ammotypename != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammotypename, writer);
		}
		string  ammomemo = obj.ammomemo;
			if(ammomemo != null)
			if(ammomemo != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammomemo, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBSkillInfo in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBSkillInfo obj, ProtoBuf.ProtoWriter writer)
	{
		// DBSkillInfo carries 26 fields, from skillid (1) to weaponid (26).
		// Read(DBResponseMessage) fills two lists with this type: skillinfo from field 8 and
		// clothinginfo from field 17.
		if(obj.GetType() != typeof(ElnoRa.DBSkillInfo)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBSkillInfo), obj.GetType());
		string  skillid = obj.skillid;
			if(skillid != null)
			if(skillid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(skillid, writer);
		}
		string  skilltypeid = obj.skilltypeid;
			if(skilltypeid != null)
			if(skilltypeid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(skilltypeid, writer);
		}
		string  skillname = obj.skillname;
			if(skillname != null)
			if(skillname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(skillname, writer);
		}
		int  studylevel = obj.studylevel;
			if(studylevel != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(studylevel, writer);
		}
		int  mineral = obj.mineral;
			if(mineral != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(mineral, writer);
		}
		int  power = obj.power;
			if(power != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(power, writer);
		}
		int  costtime = obj.costtime;
			if(costtime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(costtime, writer);
		}
		string  resultname = obj.resultname;
			if(resultname != null)
			if(resultname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(resultname, writer);
		}
		int  hitrateadd = obj.hitrateadd;
			if(hitrateadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(hitrateadd, writer);
		}
		int  dodgerateadd = obj.dodgerateadd;
			if(dodgerateadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(dodgerateadd, writer);
		}
		int  attackadd = obj.attackadd;
			if(attackadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(attackadd, writer);
		}
		int  critcoefficientadd = obj.critcoefficientadd;
			if(critcoefficientadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(critcoefficientadd, writer);
		}
		int  repairadd = obj.repairadd;
			if(repairadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(repairadd, writer);
		}
		int  supplyadd = obj.supplyadd;
			if(supplyadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(supplyadd, writer);
		}
		int  armoradd = obj.armoradd;
			if(armoradd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(armoradd, writer);
		}
		int  productadd = obj.productadd;
			if(productadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(productadd, writer);
		}
		int  motility = obj.motility;
			if(motility != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(motility, writer);
		}
		int  armadd = obj.armadd;
			if(armadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(armadd, writer);
		}
		int  experienceadd = obj.experienceadd;
			if(experienceadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(experienceadd, writer);
		}
		int  oreadd = obj.oreadd;
			if(oreadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(oreadd, writer);
		}
		string  unit = obj.unit;
			if(unit != null)
			if(unit != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(unit, writer);
		}
		string  skilltypename = obj.skilltypename;
			if(skilltypename != null)
			if(skilltypename != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(skilltypename, writer);
		}
		string  skilltypememo = obj.skilltypememo;
			if(skilltypememo != null)
			if(skilltypememo != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(skilltypememo, writer);
		}
		string  clothing = obj.clothing;
			if(clothing != null)
			if(clothing != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(clothing, writer);
		}
		// slotcode, field 25, has the two-byte tag 200 (0xC8 0x01). A slot code of 0 is not sent.
		int  slotcode = obj.slotcode;
			if(slotcode != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(slotcode, writer);
		}
		string  weaponid = obj.weaponid;
			if(weaponid != null)
			if(weaponid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(26, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(weaponid, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBUserEquipmentInfo in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBUserEquipmentInfo obj, ProtoBuf.ProtoWriter writer)
	{
		// Fields 1 to 14 are written exactly as in Write(DBAmmoInfo), with the same numbers and
		// wire types.
		if(obj.GetType() != typeof(ElnoRa.DBUserEquipmentInfo)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBUserEquipmentInfo), obj.GetType());
		string  ammocode = obj.ammocode;
			if(ammocode != null)
			if(ammocode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammocode, writer);
		}
		string  ammotypecode = obj.ammotypecode;
			if(ammotypecode != null)
			if(ammotypecode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammotypecode, writer);
		}
		string  ammoname = obj.ammoname;
			if(ammoname != null)
			if(ammoname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammoname, writer);
		}
		int  productspeed = obj.productspeed;
			if(productspeed != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(productspeed, writer);
		}
		int  killvalue = obj.killvalue;
			if(killvalue != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(killvalue, writer);
		}
		int  flyspeed = obj.flyspeed;
			if(flyspeed != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(flyspeed, writer);
		}
		float  explosionrange = obj.explosionrange;
			if(explosionrange != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(explosionrange, writer);
		}
		string  unit = obj.unit;
			if(unit != null)
			if(unit != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(unit, writer);
		}
		string  ammoicon = obj.ammoicon;
			if(ammoicon != null)
			if(ammoicon != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammoicon, writer);
		}
		int  mineral = obj.mineral;
			if(mineral != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(mineral, writer);
		}
		int  power = obj.power;
			if(power != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(power, writer);
		}
		int  costtime = obj.costtime;
			if(costtime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(costtime, writer);
		}
		int  fireangle = obj.fireangle;
			if(fireangle != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(fireangle, writer);
		}
		int  reach = obj.reach;
			if(reach != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(reach, writer);
		}
		// ammonum, field 15, is the last field with a one-byte tag (15 << 3 = 120). A count of 0
		// is left out.
		int  ammonum = obj.ammonum;
			if(ammonum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(ammonum, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBUserAttackEquipment in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBUserAttackEquipment obj, ProtoBuf.ProtoWriter writer)
	{
		// Every field of DBUserAttackEquipment is an int32 varint, so an object whose fields are
		// all zero writes no fields at all.
		if(obj.GetType() != typeof(ElnoRa.DBUserAttackEquipment)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBUserAttackEquipment), obj.GetType());
		int  hitrate = obj.hitrate;
			if(hitrate != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(hitrate, writer);
		}
		int  dodgerate = obj.dodgerate;
			if(dodgerate != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(dodgerate, writer);
		}
		int  attack = obj.attack;
			if(attack != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(attack, writer);
		}
		int  critcoefficient = obj.critcoefficient;
			if(critcoefficient != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(critcoefficient, writer);
		}
		int  repairspeed = obj.repairspeed;
			if(repairspeed != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(repairspeed, writer);
		}
		int  supplyspeed = obj.supplyspeed;
			if(supplyspeed != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(supplyspeed, writer);
		}
		int  armorall = obj.armorall;
			if(armorall != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(armorall, writer);
		}
		int  productspeed = obj.productspeed;
			if(productspeed != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(productspeed, writer);
		}
		int  motility = obj.motility;
			if(motility != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(motility, writer);
		}
		int  arm = obj.arm;
			if(arm != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(arm, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBExperience in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBExperience obj, ProtoBuf.ProtoWriter writer)
	{
		// DBExperience repeats the bonus fields of DBSkillInfo, hitrateadd through oreadd, but
		// numbers them 7 to 18 where DBSkillInfo uses 9 to 20. The names match; the numbers do
		// not.
		if(obj.GetType() != typeof(ElnoRa.DBExperience)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBExperience), obj.GetType());
		string  experienceid = obj.experienceid;
			if(experienceid != null)
			if(experienceid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(experienceid, writer);
		}
		int  levels = obj.levels;
			if(levels != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(levels, writer);
		}
		string  nextid = obj.nextid;
			if(nextid != null)
			if(nextid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(nextid, writer);
		}
		string  treename = obj.treename;
			if(treename != null)
			if(treename != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(treename, writer);
		}
		int  slotnum = obj.slotnum;
			if(slotnum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(slotnum, writer);
		}
		int  experiencevalue = obj.experiencevalue;
			if(experiencevalue != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(experiencevalue, writer);
		}
		int  hitrateadd = obj.hitrateadd;
			if(hitrateadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(hitrateadd, writer);
		}
		int  dodgerateadd = obj.dodgerateadd;
			if(dodgerateadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(dodgerateadd, writer);
		}
		int  attackadd = obj.attackadd;
			if(attackadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(attackadd, writer);
		}
		int  critcoefficientadd = obj.critcoefficientadd;
			if(critcoefficientadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(critcoefficientadd, writer);
		}
		int  repairadd = obj.repairadd;
			if(repairadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(repairadd, writer);
		}
		int  supplyadd = obj.supplyadd;
			if(supplyadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(supplyadd, writer);
		}
		int  armoradd = obj.armoradd;
			if(armoradd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(armoradd, writer);
		}
		int  productadd = obj.productadd;
			if(productadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(productadd, writer);
		}
		int  motility = obj.motility;
			if(motility != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(motility, writer);
		}
		int  armadd = obj.armadd;
			if(armadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(armadd, writer);
		}
		int  experienceadd = obj.experienceadd;
			if(experienceadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(experienceadd, writer);
		}
		int  oreadd = obj.oreadd;
			if(oreadd != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(oreadd, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBUserUnit in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBUserUnit obj, ProtoBuf.ProtoWriter writer)
	{
		// DBUserUnit has five fields: a Fixed64 id, two strings and two int32 counts.
		if(obj.GetType() != typeof(ElnoRa.DBUserUnit)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBUserUnit), obj.GetType());
		// wid takes 9 bytes whenever it is non-zero: the tag 0x09 and 8 fixed bytes.
		long  wid = obj.wid;
			if(wid != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(wid, writer);
		}
		string  unitcode = obj.unitcode;
			if(unitcode != null)
			if(unitcode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(unitcode, writer);
		}
		// isactive is a string, not a bool, so its value is sent as text. An empty string is
		// treated as unset, like any other string field.
		string  isactive = obj.isactive;
			if(isactive != null)
			if(isactive != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(isactive, writer);
		}
		int  unitnum = obj.unitnum;
			if(unitnum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(unitnum, writer);
		}
		int  unitprice = obj.unitprice;
			if(unitprice != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(unitprice, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBUserFriends in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBUserFriends obj, ProtoBuf.ProtoWriter writer)
	{
		// DBUserFriends has no nested messages; fmid is its only Fixed64 field.
		if(obj.GetType() != typeof(ElnoRa.DBUserFriends)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBUserFriends), obj.GetType());
		string  friendid = obj.friendid;
			if(friendid != null)
			if(friendid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(friendid, writer);
		}
		string  friendname = obj.friendname;
			if(friendname != null)
			if(friendname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(friendname, writer);
		}
		string  friendimg = obj.friendimg;
			if(friendimg != null)
			if(friendimg != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(friendimg, writer);
		}
		string  friendmsg = obj.friendmsg;
			if(friendmsg != null)
			if(friendmsg != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(friendmsg, writer);
		}
		// The tag (5 << 3) | 1 = 41 (0x29) precedes the 8 bytes of fmid.
		long  fmid = obj.fmid;
			if(fmid != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(fmid, writer);
		}
		int  msgtype = obj.msgtype;
			if(msgtype != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(msgtype, writer);
		}
		string  treename = obj.treename;
			if(treename != null)
			if(treename != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(treename, writer);
		}
		int  victory = obj.victory;
			if(victory != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(victory, writer);
		}
		int  failure = obj.failure;
			if(failure != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(failure, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a BatchInfo in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.BatchInfo obj, ProtoBuf.ProtoWriter writer)
	{
		// BatchInfo is a top-level type (key 18) and also the item type of
		// RequestMessage.batchinfo, written through Write(RequestMessage) below.
		// Read(DBResponseMessage) also reads it into the taskinfo and tasklist lists.
		if(obj.GetType() != typeof(ElnoRa.BatchInfo)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.BatchInfo), obj.GetType());
		string  requestcode = obj.requestcode;
			if(requestcode != null)
			if(requestcode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(requestcode, writer);
		}
		// Example: number 1000 is sent as the tag 0x10 followed by the varint 0xE8 0x07, because
		// 1000 = 7 * 128 + 104 and 104 + 128 = 232 (0xE8).
		int  number = obj.number;
			if(number != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(number, writer);
		}
		string  tasktypeid = obj.tasktypeid;
			if(tasktypeid != null)
			if(tasktypeid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(tasktypeid, writer);
		}
		string  taskname = obj.taskname;
			if(taskname != null)
			if(taskname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(taskname, writer);
		}
		string  taskmemo = obj.taskmemo;
			if(taskmemo != null)
			if(taskmemo != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(taskmemo, writer);
		}
		int  totlenums = obj.totlenums;
			if(totlenums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(totlenums, writer);
		}
		int  tasktype = obj.tasktype;
			if(tasktype != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(tasktype, writer);
		}
		int  endhour = obj.endhour;
			if(endhour != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(endhour, writer);
		}
		int  validdate = obj.validdate;
			if(validdate != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(validdate, writer);
		}
		int  attachmentnums = obj.attachmentnums;
			if(attachmentnums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(attachmentnums, writer);
		}
		// utid, field 11, is Fixed64: the tag 0x59 followed by 8 bytes.
		long  utid = obj.utid;
			if(utid != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(utid, writer);
		}
		string  userid = obj.userid;
			if(userid != null)
			if(userid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(userid, writer);
		}
		int  currnums = obj.currnums;
			if(currnums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(currnums, writer);
		}
		string  startdate = obj.startdate;
			if(startdate != null)
			if(startdate != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(startdate, writer);
		}
		string  enddate = obj.enddate;
			if(enddate != null)
			if(enddate != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(enddate, writer);
		}
		string  flag = obj.flag;
			if(flag != null)
			if(flag != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(flag, writer);
		}
		// attachments is field 17 here, but 16 in DBBuildingBase and 18 in RequestMessage, so the
		// number depends on the containing type. The tag (17 << 3) | 2 = 138 is sent as 0x8A 0x01
		// before each item.
		System.Collections.Generic.List<ElnoRa.DBMessageAttachment> attachmentsList = obj.attachments;
			if(attachmentsList != null)
			foreach(ElnoRa.DBMessageAttachment attachmentsItem in attachmentsList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken attachmentsItemToken = ProtoBuf.ProtoWriter.StartSubItem(attachmentsItem, writer);
			Write(attachmentsItem, writer);
			ProtoBuf.ProtoWriter.EndSubItem(attachmentsItemToken, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a DBMessageAttachment in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.DBMessageAttachment obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(ElnoRa.DBMessageAttachment)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBMessageAttachment), obj.GetType());
		string  attachment = obj.attachment;
			if(attachment != null)
			if(attachment != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(attachment, writer);
		}
		string  attachmenttype = obj.attachmenttype;
			if(attachmenttype != null)
			if(attachmenttype != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(attachmenttype, writer);
		}
		int  attachmentnum = obj.attachmentnum;
			if(attachmentnum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(attachmentnum, writer);
		}
		string  attachmentcode = obj.attachmentcode;
			if(attachmentcode != null)
			if(attachmentcode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(attachmentcode, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a RequestMessage in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.RequestMessage obj, ProtoBuf.ProtoWriter writer)
	{
		// RequestMessage mixes strings, floats, ints, one long and two repeated message fields.
		// The two lists are fields 17 and 18, so they are written between angle and status.
		if(obj.GetType() != typeof(ElnoRa.RequestMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.RequestMessage), obj.GetType());
		string  guid = obj.guid;
			if(guid != null)
			if(guid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(guid, writer);
		}
		// x and z are fields 2 and 3 while y is field 15, so a position with x = 1, y = 2, z = 3
		// is written as x, then z, and y only later in the body. Each non-zero coordinate costs 5
		// bytes: a one-byte tag such as (2 << 3) | 5 = 21, then 4 bytes.
		float  x = obj.x;
			if(x != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(x, writer);
		}
		float  z = obj.z;
			if(z != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(z, writer);
		}
		int  treeid = obj.treeid;
			if(treeid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(treeid, writer);
		}
		string  buildingid = obj.buildingid;
			if(buildingid != null)
			if(buildingid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(buildingid, writer);
		}
		int  levels = obj.levels;
			if(levels != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(levels, writer);
		}
		long  kid = obj.kid;
			if(kid != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(kid, writer);
		}
		string  productid = obj.productid;
			if(productid != null)
			if(productid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(productid, writer);
		}
		string  ammocode = obj.ammocode;
			if(ammocode != null)
			if(ammocode != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(ammocode, writer);
		}
		string  user = obj.user;
			if(user != null)
			if(user != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(user, writer);
		}
		string  pwd = obj.pwd;
			if(pwd != null)
			if(pwd != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(pwd, writer);
		}
		string  skillid = obj.skillid;
			if(skillid != null)
			if(skillid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(skillid, writer);
		}
		string  experienceid = obj.experienceid;
			if(experienceid != null)
			if(experienceid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(experienceid, writer);
		}
		string  weaponid = obj.weaponid;
			if(weaponid != null)
			if(weaponid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(weaponid, writer);
		}
		// y, field 15, still has a one-byte tag, (15 << 3) | 5 = 125 (0x7D). angle, at field 16,
		// needs two tag bytes, 0x85 0x01.
		float  y = obj.y;
			if(y != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(y, writer);
		}
		float  angle = obj.angle;
			if(angle != default(float)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(angle, writer);
		}
		// Each BatchInfo is written as its own field 17 entry through Write(BatchInfo), which in
		// turn nests its DBMessageAttachment items. Sub-items can therefore open inside sub-items,
		// and each token closes only its own level.
		System.Collections.Generic.List<ElnoRa.BatchInfo> batchinfoList = obj.batchinfo;
			if(batchinfoList != null)
			foreach(ElnoRa.BatchInfo batchinfoItem in batchinfoList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken batchinfoItemToken = ProtoBuf.ProtoWriter.StartSubItem(batchinfoItem, writer);
			Write(batchinfoItem, writer);
			ProtoBuf.ProtoWriter.EndSubItem(batchinfoItemToken, writer);
		}
		// The request's own attachments, field 18 (tag 0x92 0x01), are separate from any
		// attachments inside the BatchInfo items above.
		System.Collections.Generic.List<ElnoRa.DBMessageAttachment> attachmentsList = obj.attachments;
			if(attachmentsList != null)
			foreach(ElnoRa.DBMessageAttachment attachmentsItem in attachmentsList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken attachmentsItemToken = ProtoBuf.ProtoWriter.StartSubItem(attachmentsItem, writer);
			Write(attachmentsItem, writer);
			ProtoBuf.ProtoWriter.EndSubItem(attachmentsItemToken, writer);
		}
		// status and record are plain int32 varints at fields 19 and 20. A status of 0 is skipped
		// like any other zero int.
		int  status = obj.status;
			if(status != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(status, writer);
		}
		int  record = obj.record;
			if(record != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(record, writer);
		}
		string  codenumber = obj.codenumber;
			if(codenumber != null)
			if(codenumber != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(codenumber, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a RPCMessage in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.RPCMessage obj, ProtoBuf.ProtoWriter writer)
	{
		// RPCMessage holds strings and ints as scalars, a string list, param as raw bytes, and a
		// Fixed64 ping.
		if(obj.GetType() != typeof(ElnoRa.RPCMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.RPCMessage), obj.GetType());
		string  source = obj.source;
			if(source != null)
			if(source != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(source, writer);
		}
		// targetLen is an independent field. This method writes whatever the object holds, without
		// comparing it with the number of entries in targets.
		int  targetLen = obj.targetLen;
			if(targetLen != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(targetLen, writer);
		}
		// List items skip the null-or-empty test that single string fields get. An empty entry is
		// still written as field 3 with length 0, so the receiver gets an entry in that position.
		System.Collections.Generic.List<string> targetsList = obj.targets;
			if(targetsList != null)
			foreach(string targetsItem in targetsList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(targetsItem, writer);
		}
		string  funcname = obj.funcname;
			if(funcname != null)
			if(funcname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(funcname, writer);
		}
		int  rpcmode = obj.rpcmode;
			if(rpcmode != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(rpcmode, writer);
		}
		string  type = obj.type;
			if(type != null)
			if(type != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(type, writer);
		}
		// id is field 7, with tag 0x38. Ids from 1 to 127 take one varint byte, while a negative
		// id takes ten.
		int  id = obj.id;
			if(id != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(id, writer);
		}
		string  owner = obj.owner;
			if(owner != null)
			if(owner != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(owner, writer);
		}
		// Unlike strings, param is sent whenever it is not null. An empty array therefore goes out
		// as field 9 with length 0, the bytes 0x4A 0x00.
		byte[]  param = obj.param;
			if(param != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteBytes(param, writer);
		}
		int  fromid = obj.fromid;
			if(fromid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(fromid, writer);
		}
		int  toid = obj.toid;
			if(toid != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(toid, writer);
		}
		// ping is Fixed64 at field 12: the tag 0x61 and 8 bytes, the same size for any non-zero
		// value.
		long  ping = obj.ping;
			if(ping != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(ping, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a Room in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.Room obj, ProtoBuf.ProtoWriter writer)
	{
		// Room holds strings, two int32 counts, a bool and a string list. It is written on its own
		// under key 4, or as an item of RoomList.rooms.
		if(obj.GetType() != typeof(ElnoRa.Room)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.Room), obj.GetType());
		string  guid = obj.guid;
			if(guid != null)
			if(guid != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(guid, writer);
		}
		string  roomname = obj.roomname;
			if(roomname != null)
			if(roomname != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(roomname, writer);
		}
		// Example: limitnum 4 goes out as 0x18 0x04, since the tag (3 << 3) | 0 is 24 (0x18).
		int  limitnum = obj.limitnum;
			if(limitnum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(limitnum, writer);
		}
		int  connected = obj.connected;
			if(connected != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(connected, writer);
		}
		// waiting is sent only when true, as 0x28 0x01; false is omitted.
		bool  waiting = obj.waiting;
			if(waiting != default(bool)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(waiting, writer);
		}
		// Each otherguid item is written as its own field 6 entry, with tag 0x32, in list order.
		// Read appends them in arrival order, so the order survives the round trip.
		System.Collections.Generic.List<string> otherguidList = obj.otherguid;
			if(otherguidList != null)
			foreach(string otherguidItem in otherguidList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(otherguidItem, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a RoomList in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.RoomList obj, ProtoBuf.ProtoWriter writer)
	{
		// RoomList nests Room items and is itself nested in ResponseMessage field 4, so a
		// ResponseMessage body can hold three levels of message.
		if(obj.GetType() != typeof(ElnoRa.RoomList)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.RoomList), obj.GetType());
		// rooms is field 1, so the list is written before status. With no rooms and a status of 0,
		// the body is empty.
		System.Collections.Generic.List<ElnoRa.Room> roomsList = obj.rooms;
			if(roomsList != null)
			foreach(ElnoRa.Room roomsItem in roomsList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken roomsItemToken = ProtoBuf.ProtoWriter.StartSubItem(roomsItem, writer);
			Write(roomsItem, writer);
			ProtoBuf.ProtoWriter.EndSubItem(roomsItemToken, writer);
		}
		int  status = obj.status;
			if(status != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(status, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Writes every set field of a ResponseMessage in ascending field-number order, then the unknown
	/// fields kept from an earlier read; same rules as Write(DBResponseMessage).
	/// </summary>
	private static void Write(ElnoRa.ResponseMessage obj, ProtoBuf.ProtoWriter writer)
	{
		// ResponseMessage carries a result string, a string list, a Fixed64 ping and at most one
		// RoomList.
		if(obj.GetType() != typeof(ElnoRa.ResponseMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.ResponseMessage), obj.GetType());
		string  result = obj.result;
			if(result != null)
			if(result != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(result, writer);
		}
		// faillist entries are written even when they are empty strings, like the other string
		// lists in this file. The tag 0x12 precedes each entry.
		System.Collections.Generic.List<string> faillistList = obj.faillist;
			if(faillistList != null)
			foreach(string faillistItem in faillistList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(faillistItem, writer);
		}
		long  ping = obj.ping;
			if(ping != default(long)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteInt64(ping, writer);
		}
		// A single nested message is written once when it is non-null, framed with StartSubItem
		// and EndSubItem like list items. An empty RoomList still produces field 4 with length 0,
		// and the reader then creates a RoomList for it.
		ElnoRa.RoomList roomlist = obj.roomlist;
			if(roomlist != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken roomlistToken = ProtoBuf.ProtoWriter.StartSubItem(roomlist, writer);
			Write(roomlist, writer);
			ProtoBuf.ProtoWriter.EndSubItem(roomlistToken, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Reads a DBResponseMessage up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBResponseMessage Read(ElnoRa.DBResponseMessage obj, ProtoBuf.ProtoReader reader)
	{
		// Passing null starts from a new DBResponseMessage. Passing an existing one merges the
		// stream into it: scalars are overwritten and lists are appended to.
		if(obj == null) obj = new ElnoRa.DBResponseMessage();
		int field;
		// ReadFieldHeader returns the next field number, or 0 at the end of the current message or
		// sub-item, which ends the loop. Inside a sub-item the reader is limited to that item's
		// length, so a nested Read stops at the end of its own data.
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				// For a scalar field the last occurrence in the stream wins, because each case
				// simply assigns.
				obj.result = reader.ReadString();
				break;
			case 2: {
				// StartSubItem reads the length prefix and limits the reader to that many bytes.
				// EndSubItem, after the nested Read, restores the outer limit; the two must pair
				// through this token.
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// obj.userinfo is passed in, so it is merged rather than replaced. A second field
				// 2 in the same stream, or a read into an object that already has userinfo, merges
				// into that DBUserInfo instead of replacing it.
				obj.userinfo = Read(obj.userinfo, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 3: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Repeated message fields get a fresh DBBuildingBase per entry, appended to the
				// list the object already holds. Three field 3 entries therefore add three items.
				obj.buildingbase.Add(Read(new ElnoRa.DBBuildingBase(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 4: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// The Read overload used here is chosen by setbuildinginfo's declared type. Like
				// userinfo, it is merged into the existing object when there is one.
				obj.setbuildinginfo = Read(obj.setbuildinginfo, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 5: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.allbuilding.Add(Read(new ElnoRa.DBAllBuilding(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 6: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.gradetree = Read(obj.gradetree, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 7: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.ammoinfo.Add(Read(new ElnoRa.DBAmmoInfo(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 8: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.skillinfo.Add(Read(new ElnoRa.DBSkillInfo(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 9:
				obj.experienceid = reader.ReadString();
				break;
			case 10:
				obj.experiencename = reader.ReadString();
				break;
			case 11:
				// userhaveskill is a plain string list: each field 11 entry adds one string, in
				// stream order.
				obj.userhaveskill.Add(reader.ReadString());
				break;
			case 12: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.equipmentinfo.Add(Read(new ElnoRa.DBUserEquipmentInfo(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 13: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.userattack = Read(obj.userattack, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 14:
				// ainums and waitingtime are int32 varints. A value absent from the stream leaves
				// the field unchanged.
				obj.ainums = reader.ReadInt32();
				break;
			case 15:
				obj.waitingtime = reader.ReadInt32();
				break;
			case 16: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.experiencelist.Add(Read(new ElnoRa.DBExperience(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 17: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// clothinginfo reuses the DBSkillInfo layout. These entries are read with the same
				// Read(DBSkillInfo) as field 8, only into a different list.
				obj.clothinginfo.Add(Read(new ElnoRa.DBSkillInfo(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 18:
				obj.buyratio = reader.ReadInt32();
				break;
			case 19:
				obj.baknum = reader.ReadInt32();
				break;
			case 20:
				obj.bakstr = reader.ReadString();
				break;
			case 21:
				obj.maxplayers = reader.ReadInt32();
				break;
			case 22:
				obj.bbsstr = reader.ReadString();
				break;
			case 23: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.userunit.Add(Read(new ElnoRa.DBUserUnit(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 24: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.friendlist.Add(Read(new ElnoRa.DBUserFriends(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 25: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.gradetreelist.Add(Read(new ElnoRa.DBGradeTree(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 26: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Fields 26 and 27 both carry BatchInfo items, into taskinfo and tasklist
				// respectively. The field number alone decides which list receives an item.
				obj.taskinfo.Add(Read(new ElnoRa.BatchInfo(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 27: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.tasklist.Add(Read(new ElnoRa.BatchInfo(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 28:
				obj.tasknums = reader.ReadInt32();
				break;
			case 29: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// biginfo items use the DBAllBuilding layout, the same as the allbuilding list in
				// field 5.
				obj.biginfo.Add(Read(new ElnoRa.DBAllBuilding(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 30: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// packagetype items use the DBBuildingBase layout, the same as the buildingbase
				// list in field 3.
				obj.packagetype.Add(Read(new ElnoRa.DBBuildingBase(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			default:
				// A number without a case, for example 31, is stored raw on obj, and the loop
				// carries on. A sender that adds fields therefore does not stop this reader.
				reader.AppendExtensionData(obj);
				break;
			}
		}
		// Returns the object that was read into, which is the caller's own instance when one was
		// passed.
		return obj;
	}

	/// <summary>
	/// Reads a ResponseMessage up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.ResponseMessage Read(ElnoRa.ResponseMessage obj, ProtoBuf.ProtoReader reader)
	{
		// A new ResponseMessage is created only when the caller passes null; otherwise fields
		// merge into the given one.
		if(obj == null) obj = new ElnoRa.ResponseMessage();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.result = reader.ReadString();
				break;
			case 2:
				// Each field 2 entry appends one failure string. Reading into a reused
				// ResponseMessage adds to any entries already there.
				obj.faillist.Add(reader.ReadString());
				break;
			case 3:
				// ReadInt64 reads the value under the wire type its header announced. Write sends
				// ping as Fixed64, so that is 8 bytes.
				obj.ping = reader.ReadInt64();
				break;
			case 4: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// When obj.roomlist is null the nested Read allocates one, so even a zero-length
				// field 4 leaves a non-null, empty RoomList.
				obj.roomlist = Read(obj.roomlist, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a RPCMessage up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.RPCMessage Read(ElnoRa.RPCMessage obj, ProtoBuf.ProtoReader reader)
	{
		// Null gives a new RPCMessage; otherwise the stream is merged into the given one.
		if(obj == null) obj = new ElnoRa.RPCMessage();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.source = reader.ReadString();
				break;
			case 2:
				obj.targetLen = reader.ReadInt32();
				break;
			case 3:
				// targets entries are appended in arrival order. Nothing here compares their count
				// with targetLen.
				obj.targets.Add(reader.ReadString());
				break;
			case 4:
				obj.funcname = reader.ReadString();
				break;
			case 5:
				obj.rpcmode = reader.ReadInt32();
				break;
			case 6:
				obj.type = reader.ReadString();
				break;
			case 7:
				obj.id = reader.ReadInt32();
				break;
			case 8:
				obj.owner = reader.ReadString();
				break;
			case 9:
				// AppendBytes, given null as the existing array, returns a new array for this
				// field. A later field 9 in the same stream therefore replaces param rather than
				// extending it.
				obj.param = ProtoBuf.ProtoReader.AppendBytes(null, reader);
				break;
			case 10:
				obj.fromid = reader.ReadInt32();
				break;
			case 11:
				obj.toid = reader.ReadInt32();
				break;
			case 12:
				obj.ping = reader.ReadInt64();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a RequestMessage up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.RequestMessage Read(ElnoRa.RequestMessage obj, ProtoBuf.ProtoReader reader)
	{
		// Reading a RequestMessage mirrors Write(RequestMessage): 21 declared fields, two of them
		// repeated messages.
		if(obj == null) obj = new ElnoRa.RequestMessage();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.guid = reader.ReadString();
				break;
			case 2:
				// ReadSingle takes the 4 bytes announced by the Fixed32 header. If the sender left
				// x out, the receiving object keeps its current x.
				obj.x = reader.ReadSingle();
				break;
			case 3:
				obj.z = reader.ReadSingle();
				break;
			case 4:
				obj.treeid = reader.ReadInt32();
				break;
			case 5:
				obj.buildingid = reader.ReadString();
				break;
			case 6:
				obj.levels = reader.ReadInt32();
				break;
			case 7:
				obj.kid = reader.ReadInt64();
				break;
			case 8:
				obj.productid = reader.ReadString();
				break;
			case 9:
				obj.ammocode = reader.ReadString();
				break;
			case 10:
				obj.user = reader.ReadString();
				break;
			case 11:
				obj.pwd = reader.ReadString();
				break;
			case 12:
				obj.skillid = reader.ReadString();
				break;
			case 13:
				obj.experienceid = reader.ReadString();
				break;
			case 14:
				obj.weaponid = reader.ReadString();
				break;
			case 15:
				obj.y = reader.ReadSingle();
				break;
			case 16:
				obj.angle = reader.ReadSingle();
				break;
			case 17: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Each field 17 entry becomes a new BatchInfo, read in full including its
				// attachments, before it is appended.
				obj.batchinfo.Add(Read(new ElnoRa.BatchInfo(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 18: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				obj.attachments.Add(Read(new ElnoRa.DBMessageAttachment(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 19:
				obj.status = reader.ReadInt32();
				break;
			case 20:
				obj.record = reader.ReadInt32();
				break;
			case 21:
				obj.codenumber = reader.ReadString();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a Room up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.Room Read(ElnoRa.Room obj, ProtoBuf.ProtoReader reader)
	{
		// Null gives a new Room; otherwise fields merge into the given one.
		if(obj == null) obj = new ElnoRa.Room();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.guid = reader.ReadString();
				break;
			case 2:
				obj.roomname = reader.ReadString();
				break;
			case 3:
				obj.limitnum = reader.ReadInt32();
				break;
			case 4:
				obj.connected = reader.ReadInt32();
				break;
			case 5:
				// Because the writer omits false, waiting only ever arrives as true from
				// Write(Room). A reused Room whose waiting was true keeps it when the sender's
				// value is false.
				obj.waiting = reader.ReadBoolean();
				break;
			case 6:
				// Each field 6 entry appends one string to otherguid.
				obj.otherguid.Add(reader.ReadString());
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a RoomList up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.RoomList Read(ElnoRa.RoomList obj, ProtoBuf.ProtoReader reader)
	{
		// Null gives a new RoomList. A given one keeps its rooms and gets the incoming ones
		// appended.
		if(obj == null) obj = new ElnoRa.RoomList();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Each room is read into a new Room, so rooms never merge with one another, unlike
				// the single roomlist field of ResponseMessage.
				obj.rooms.Add(Read(new ElnoRa.Room(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			case 2:
				obj.status = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBUserInfo up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBUserInfo Read(ElnoRa.DBUserInfo obj, ProtoBuf.ProtoReader reader)
	{
		// Reading a DBUserInfo covers fields 1 to 37 in one switch; any other number goes to the
		// extension store.
		if(obj == null) obj = new ElnoRa.DBUserInfo();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.userid = reader.ReadString();
				break;
			case 2:
				obj.username = reader.ReadString();
				break;
			case 3:
				obj.password = reader.ReadString();
				break;
			case 4:
				obj.isonline = reader.ReadString();
				break;
			case 5:
				obj.energy = reader.ReadInt32();
				break;
			case 6:
				obj.energyvalue = reader.ReadInt32();
				break;
			case 7:
				obj.oreprice = reader.ReadInt32();
				break;
			case 8:
				obj.power = reader.ReadInt32();
				break;
			case 9:
				obj.experience = reader.ReadInt32();
				break;
			case 10:
				obj.messagenum = reader.ReadInt32();
				break;
			case 11:
				obj.registerip = reader.ReadString();
				break;
			case 12:
				obj.registertimer = reader.ReadString();
				break;
			case 13:
				obj.lasttime = reader.ReadString();
				break;
			case 14:
				obj.isstop = reader.ReadString();
				break;
			case 15:
				obj.slots = reader.ReadInt32();
				break;
			case 16:
				obj.doublenum = reader.ReadInt32();
				break;
			case 17:
				obj.newstatus = reader.ReadInt32();
				break;
			case 18:
				obj.freedate = reader.ReadString();
				break;
			case 19:
				// isfree and isover (field 37) are the only bools in DBUserInfo. Both arrive only
				// when the sender's value was true.
				obj.isfree = reader.ReadBoolean();
				break;
			case 20:
				obj.coins = reader.ReadInt32();
				break;
			case 21:
				obj.singlenums = reader.ReadInt32();
				break;
			case 22:
				obj.buynums = reader.ReadInt32();
				break;
			case 23:
				obj.nowaitingnums = reader.ReadInt32();
				break;
			case 24:
				obj.loginins = reader.ReadInt32();
				break;
			case 25:
				obj.renames = reader.ReadInt32();
				break;
			case 26:
				obj.friendnum = reader.ReadInt32();
				break;
			case 27:
				obj.waitingnum = reader.ReadInt32();
				break;
			case 28:
				obj.unreadnum = reader.ReadInt32();
				break;
			case 29:
				obj.invisible = reader.ReadString();
				break;
			case 30:
				obj.levels = reader.ReadInt32();
				break;
			case 31:
				obj.whitecard = reader.ReadInt32();
				break;
			case 32:
				obj.diamonds = reader.ReadInt32();
				break;
			case 33:
				obj.viplevel = reader.ReadString();
				break;
			case 34:
				obj.viptime = reader.ReadInt32();
				break;
			case 35:
				obj.adid = reader.ReadString();
				break;
			case 36:
				obj.recordvalue = reader.ReadInt32();
				break;
			case 37:
				obj.isover = reader.ReadBoolean();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBBuildingBase up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBBuildingBase Read(ElnoRa.DBBuildingBase obj, ProtoBuf.ProtoReader reader)
	{
		// Null gives a new DBBuildingBase. Read(DBResponseMessage) always passes a new one, so
		// each list item starts fresh.
		if(obj == null) obj = new ElnoRa.DBBuildingBase();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.buildingid = reader.ReadString();
				break;
			case 2:
				obj.buildingname = reader.ReadString();
				break;
			case 3:
				obj.buildingmemo = reader.ReadString();
				break;
			case 4:
				obj.buildingtype = reader.ReadInt32();
				break;
			case 5:
				obj.modelname = reader.ReadString();
				break;
			case 6:
				obj.initlevel = reader.ReadInt32();
				break;
			case 7:
				obj.mineral = reader.ReadInt32();
				break;
			case 8:
				obj.power = reader.ReadInt32();
				break;
			case 9:
				obj.costtime = reader.ReadInt32();
				break;
			case 10:
				obj.treeid = reader.ReadInt32();
				break;
			case 11:
				obj.poweradd = reader.ReadInt32();
				break;
			case 12:
				obj.oreadd = reader.ReadInt32();
				break;
			case 13:
				obj.totlelevels = reader.ReadInt32();
				break;
			case 14:
				obj.productivity = reader.ReadInt32();
				break;
			case 15:
				obj.producttime = reader.ReadInt32();
				break;
			case 16: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// The building's attachments are appended one per field 16 entry, each read into a
				// new DBMessageAttachment.
				obj.messageattachment.Add(Read(new ElnoRa.DBMessageAttachment(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBBuildingCore up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBBuildingCore Read(ElnoRa.DBBuildingCore obj, ProtoBuf.ProtoReader reader)
	{
		// Reads with the DBBuildingCore numbering (kid = 1, userid = 2), which differs from the
		// DBAllBuilding numbering.
		if(obj == null) obj = new ElnoRa.DBBuildingCore();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				// kid is read as a 64-bit integer; the Fixed64 header from Write means 8 bytes.
				obj.kid = reader.ReadInt64();
				break;
			case 2:
				obj.userid = reader.ReadString();
				break;
			case 3:
				obj.treeid = reader.ReadInt32();
				break;
			case 4:
				obj.mapx = reader.ReadSingle();
				break;
			case 5:
				obj.mapz = reader.ReadSingle();
				break;
			case 6:
				obj.powerall = reader.ReadInt32();
				break;
			case 7:
				obj.protect = reader.ReadInt32();
				break;
			case 8:
				obj.status = reader.ReadString();
				break;
			case 9:
				obj.productid = reader.ReadString();
				break;
			case 10:
				obj.lasttime = reader.ReadString();
				break;
			case 11:
				// seconds is an int32, read from the varint that Write sends when it is non-zero.
				obj.seconds = reader.ReadInt32();
				break;
			case 12:
				obj.mapy = reader.ReadSingle();
				break;
			case 13:
				obj.mapangle = reader.ReadSingle();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBAllBuilding up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBAllBuilding Read(ElnoRa.DBAllBuilding obj, ProtoBuf.ProtoReader reader)
	{
		// DBAllBuilding has 25 scalar fields and no lists. Every case assigns, so a repeated field
		// number keeps its last value.
		if(obj == null) obj = new ElnoRa.DBAllBuilding();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.userid = reader.ReadString();
				break;
			case 2:
				obj.kid = reader.ReadInt64();
				break;
			case 3:
				obj.treeid = reader.ReadInt32();
				break;
			case 4:
				obj.mapx = reader.ReadSingle();
				break;
			case 5:
				obj.mapz = reader.ReadSingle();
				break;
			case 6:
				obj.powerall = reader.ReadInt32();
				break;
			case 7:
				obj.protect = reader.ReadInt32();
				break;
			case 8:
				obj.buildingid = reader.ReadString();
				break;
			case 9:
				obj.levels = reader.ReadInt32();
				break;
			case 10:
				obj.buildingname = reader.ReadString();
				break;
			case 11:
				obj.buildingmemo = reader.ReadString();
				break;
			case 12:
				obj.buildingtype = reader.ReadInt32();
				break;
			case 13:
				obj.modelname = reader.ReadString();
				break;
			case 14:
				obj.initlevel = reader.ReadInt32();
				break;
			case 15:
				obj.status = reader.ReadString();
				break;
			case 16:
				obj.productid = reader.ReadString();
				break;
			case 17:
				obj.lasttime = reader.ReadString();
				break;
			case 18:
				obj.seconds = reader.ReadInt32();
				break;
			case 19:
				obj.mapy = reader.ReadSingle();
				break;
			case 20:
				obj.mapangle = reader.ReadSingle();
				break;
			case 21:
				obj.totletime = reader.ReadInt32();
				break;
			case 22:
				obj.costtime = reader.ReadInt32();
				break;
			case 23:
				obj.poweradd = reader.ReadInt32();
				break;
			case 24:
				obj.oreadd = reader.ReadInt32();
				break;
			case 25:
				obj.producttime = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBGradeTree up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBGradeTree Read(ElnoRa.DBGradeTree obj, ProtoBuf.ProtoReader reader)
	{
		// DBGradeTree has fields 1 to 12, scalars only, so this Read never opens a sub-item.
		if(obj == null) obj = new ElnoRa.DBGradeTree();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.treeid = reader.ReadInt32();
				break;
			case 2:
				obj.buildingid = reader.ReadString();
				break;
			case 3:
				obj.levels = reader.ReadInt32();
				break;
			case 4:
				obj.parentid = reader.ReadInt32();
				break;
			case 5:
				obj.treename = reader.ReadString();
				break;
			case 6:
				obj.efficiency = reader.ReadInt32();
				break;
			case 7:
				obj.mineral = reader.ReadInt32();
				break;
			case 8:
				obj.power = reader.ReadInt32();
				break;
			case 9:
				obj.costtime = reader.ReadInt32();
				break;
			case 10:
				obj.experience = reader.ReadInt32();
				break;
			case 11:
				obj.poweradd = reader.ReadInt32();
				break;
			case 12:
				obj.oreadd = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBAmmoInfo up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBAmmoInfo Read(ElnoRa.DBAmmoInfo obj, ProtoBuf.ProtoReader reader)
	{
		// Fields 1 to 14 use the same numbering as Read(DBUserEquipmentInfo). Fields 15 and 16
		// here are the strings ammotypename and ammomemo, where the other type has ammonum at 15.
		if(obj == null) obj = new ElnoRa.DBAmmoInfo();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.ammocode = reader.ReadString();
				break;
			case 2:
				obj.ammotypecode = reader.ReadString();
				break;
			case 3:
				obj.ammoname = reader.ReadString();
				break;
			case 4:
				obj.productspeed = reader.ReadInt32();
				break;
			case 5:
				obj.killvalue = reader.ReadInt32();
				break;
			case 6:
				obj.flyspeed = reader.ReadInt32();
				break;
			case 7:
				obj.explosionrange = reader.ReadSingle();
				break;
			case 8:
				obj.unit = reader.ReadString();
				break;
			case 9:
				obj.ammoicon = reader.ReadString();
				break;
			case 10:
				obj.mineral = reader.ReadInt32();
				break;
			case 11:
				obj.power = reader.ReadInt32();
				break;
			case 12:
				obj.costtime = reader.ReadInt32();
				break;
			case 13:
				obj.fireangle = reader.ReadInt32();
				break;
			case 14:
				obj.reach = reader.ReadInt32();
				break;
			case 15:
				obj.ammotypename = reader.ReadString();
				break;
			case 16:
				obj.ammomemo = reader.ReadString();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBSkillInfo up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBSkillInfo Read(ElnoRa.DBSkillInfo obj, ProtoBuf.ProtoReader reader)
	{
		// This Read is used for both the skillinfo and the clothinginfo items of
		// DBResponseMessage.
		if(obj == null) obj = new ElnoRa.DBSkillInfo();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.skillid = reader.ReadString();
				break;
			case 2:
				obj.skilltypeid = reader.ReadString();
				break;
			case 3:
				obj.skillname = reader.ReadString();
				break;
			case 4:
				obj.studylevel = reader.ReadInt32();
				break;
			case 5:
				obj.mineral = reader.ReadInt32();
				break;
			case 6:
				obj.power = reader.ReadInt32();
				break;
			case 7:
				obj.costtime = reader.ReadInt32();
				break;
			case 8:
				obj.resultname = reader.ReadString();
				break;
			case 9:
				obj.hitrateadd = reader.ReadInt32();
				break;
			case 10:
				obj.dodgerateadd = reader.ReadInt32();
				break;
			case 11:
				obj.attackadd = reader.ReadInt32();
				break;
			case 12:
				obj.critcoefficientadd = reader.ReadInt32();
				break;
			case 13:
				obj.repairadd = reader.ReadInt32();
				break;
			case 14:
				obj.supplyadd = reader.ReadInt32();
				break;
			case 15:
				obj.armoradd = reader.ReadInt32();
				break;
			case 16:
				obj.productadd = reader.ReadInt32();
				break;
			case 17:
				obj.motility = reader.ReadInt32();
				break;
			case 18:
				obj.armadd = reader.ReadInt32();
				break;
			case 19:
				obj.experienceadd = reader.ReadInt32();
				break;
			case 20:
				obj.oreadd = reader.ReadInt32();
				break;
			case 21:
				obj.unit = reader.ReadString();
				break;
			case 22:
				obj.skilltypename = reader.ReadString();
				break;
			case 23:
				obj.skilltypememo = reader.ReadString();
				break;
			case 24:
				obj.clothing = reader.ReadString();
				break;
			case 25:
				obj.slotcode = reader.ReadInt32();
				break;
			case 26:
				obj.weaponid = reader.ReadString();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBUserEquipmentInfo up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBUserEquipmentInfo Read(ElnoRa.DBUserEquipmentInfo obj, ProtoBuf.ProtoReader reader)
	{
		// Field 15 here is the int32 ammonum; fields 1 to 14 match Read(DBAmmoInfo).
		if(obj == null) obj = new ElnoRa.DBUserEquipmentInfo();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.ammocode = reader.ReadString();
				break;
			case 2:
				obj.ammotypecode = reader.ReadString();
				break;
			case 3:
				obj.ammoname = reader.ReadString();
				break;
			case 4:
				obj.productspeed = reader.ReadInt32();
				break;
			case 5:
				obj.killvalue = reader.ReadInt32();
				break;
			case 6:
				obj.flyspeed = reader.ReadInt32();
				break;
			case 7:
				obj.explosionrange = reader.ReadSingle();
				break;
			case 8:
				obj.unit = reader.ReadString();
				break;
			case 9:
				obj.ammoicon = reader.ReadString();
				break;
			case 10:
				obj.mineral = reader.ReadInt32();
				break;
			case 11:
				obj.power = reader.ReadInt32();
				break;
			case 12:
				obj.costtime = reader.ReadInt32();
				break;
			case 13:
				obj.fireangle = reader.ReadInt32();
				break;
			case 14:
				obj.reach = reader.ReadInt32();
				break;
			case 15:
				obj.ammonum = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBUserAttackEquipment up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBUserAttackEquipment Read(ElnoRa.DBUserAttackEquipment obj, ProtoBuf.ProtoReader reader)
	{
		// All ten fields are int32, so an empty body leaves the object unchanged.
		if(obj == null) obj = new ElnoRa.DBUserAttackEquipment();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.hitrate = reader.ReadInt32();
				break;
			case 2:
				obj.dodgerate = reader.ReadInt32();
				break;
			case 3:
				obj.attack = reader.ReadInt32();
				break;
			case 4:
				obj.critcoefficient = reader.ReadInt32();
				break;
			case 5:
				obj.repairspeed = reader.ReadInt32();
				break;
			case 6:
				obj.supplyspeed = reader.ReadInt32();
				break;
			case 7:
				obj.armorall = reader.ReadInt32();
				break;
			case 8:
				obj.productspeed = reader.ReadInt32();
				break;
			case 9:
				obj.motility = reader.ReadInt32();
				break;
			case 10:
				obj.arm = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBExperience up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBExperience Read(ElnoRa.DBExperience obj, ProtoBuf.ProtoReader reader)
	{
		// Uses the DBExperience numbering, 1 to 18, in which the bonus fields sit two lower than
		// in DBSkillInfo.
		if(obj == null) obj = new ElnoRa.DBExperience();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.experienceid = reader.ReadString();
				break;
			case 2:
				obj.levels = reader.ReadInt32();
				break;
			case 3:
				obj.nextid = reader.ReadString();
				break;
			case 4:
				obj.treename = reader.ReadString();
				break;
			case 5:
				obj.slotnum = reader.ReadInt32();
				break;
			case 6:
				obj.experiencevalue = reader.ReadInt32();
				break;
			case 7:
				obj.hitrateadd = reader.ReadInt32();
				break;
			case 8:
				obj.dodgerateadd = reader.ReadInt32();
				break;
			case 9:
				obj.attackadd = reader.ReadInt32();
				break;
			case 10:
				obj.critcoefficientadd = reader.ReadInt32();
				break;
			case 11:
				obj.repairadd = reader.ReadInt32();
				break;
			case 12:
				obj.supplyadd = reader.ReadInt32();
				break;
			case 13:
				obj.armoradd = reader.ReadInt32();
				break;
			case 14:
				obj.productadd = reader.ReadInt32();
				break;
			case 15:
				obj.motility = reader.ReadInt32();
				break;
			case 16:
				obj.armadd = reader.ReadInt32();
				break;
			case 17:
				obj.experienceadd = reader.ReadInt32();
				break;
			case 18:
				obj.oreadd = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBUserUnit up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBUserUnit Read(ElnoRa.DBUserUnit obj, ProtoBuf.ProtoReader reader)
	{
		// isactive comes back as the string the sender wrote; it is not converted to a bool.
		if(obj == null) obj = new ElnoRa.DBUserUnit();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.wid = reader.ReadInt64();
				break;
			case 2:
				obj.unitcode = reader.ReadString();
				break;
			case 3:
				obj.isactive = reader.ReadString();
				break;
			case 4:
				obj.unitnum = reader.ReadInt32();
				break;
			case 5:
				obj.unitprice = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBUserFriends up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBUserFriends Read(ElnoRa.DBUserFriends obj, ProtoBuf.ProtoReader reader)
	{
		// fmid, field 5, is the only 64-bit field read here.
		if(obj == null) obj = new ElnoRa.DBUserFriends();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.friendid = reader.ReadString();
				break;
			case 2:
				obj.friendname = reader.ReadString();
				break;
			case 3:
				obj.friendimg = reader.ReadString();
				break;
			case 4:
				obj.friendmsg = reader.ReadString();
				break;
			case 5:
				obj.fmid = reader.ReadInt64();
				break;
			case 6:
				obj.msgtype = reader.ReadInt32();
				break;
			case 7:
				obj.treename = reader.ReadString();
				break;
			case 8:
				obj.victory = reader.ReadInt32();
				break;
			case 9:
				obj.failure = reader.ReadInt32();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a BatchInfo up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.BatchInfo Read(ElnoRa.BatchInfo obj, ProtoBuf.ProtoReader reader)
	{
		// Null gives a new BatchInfo. The RequestMessage and DBResponseMessage readers always pass
		// a new one.
		if(obj == null) obj = new ElnoRa.BatchInfo();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.requestcode = reader.ReadString();
				break;
			case 2:
				obj.number = reader.ReadInt32();
				break;
			case 3:
				obj.tasktypeid = reader.ReadString();
				break;
			case 4:
				obj.taskname = reader.ReadString();
				break;
			case 5:
				obj.taskmemo = reader.ReadString();
				break;
			case 6:
				obj.totlenums = reader.ReadInt32();
				break;
			case 7:
				obj.tasktype = reader.ReadInt32();
				break;
			case 8:
				obj.endhour = reader.ReadInt32();
				break;
			case 9:
				obj.validdate = reader.ReadInt32();
				break;
			case 10:
				obj.attachmentnums = reader.ReadInt32();
				break;
			case 11:
				obj.utid = reader.ReadInt64();
				break;
			case 12:
				obj.userid = reader.ReadString();
				break;
			case 13:
				obj.currnums = reader.ReadInt32();
				break;
			case 14:
				obj.startdate = reader.ReadString();
				break;
			case 15:
				obj.enddate = reader.ReadString();
				break;
			case 16:
				obj.flag = reader.ReadString();
				break;
			case 17: {
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Attachments nested in a task are kept in that task's own list, separate from a
				// request's field 18 attachments.
				obj.attachments.Add(Read(new ElnoRa.DBMessageAttachment(), reader));
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				break; }
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Reads a DBMessageAttachment up to the end of the current message (or sub-item). Fields this
	/// contract does not declare are kept in the extension store, so Write sends them on.
	/// </summary>
	private static ElnoRa.DBMessageAttachment Read(ElnoRa.DBMessageAttachment obj, ProtoBuf.ProtoReader reader)
	{
		// DBMessageAttachment is the innermost type: it has no nested messages, so this Read never
		// opens a sub-item.
		if(obj == null) obj = new ElnoRa.DBMessageAttachment();
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			switch(field)
			{
			case 1:
				obj.attachment = reader.ReadString();
				break;
			case 2:
				obj.attachmenttype = reader.ReadString();
				break;
			case 3:
				obj.attachmentnum = reader.ReadInt32();
				break;
			case 4:
				obj.attachmentcode = reader.ReadString();
				break;
			default:
				reader.AppendExtensionData(obj);
				break;
			}
		}
		// Returns the attachment, which the calling Read then appends to its list.
		return obj;
	}
}
