public sealed partial class RPCSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Serialises a DBResponseMessage into protobuf wire format. It writes the thirty fields in
	/// ascending field-number order, then any retained extension data. Scalars and strings that
	/// hold their default value (0, null or empty) are skipped entirely. Each nested message is
	/// wrapped in a length-delimited sub-item whose body comes from the Write overload for that
	/// element type. The caller supplies the writer positioned where this message's bytes belong,
	/// and nothing here flushes or closes it.
	/// </summary>
	private static void Write(ElnoRa.DBResponseMessage obj, ProtoBuf.ProtoWriter writer)
	{
		// Only the exact type is accepted. A subclass instance could carry fields this method does
		// not know about, so ThrowUnexpectedSubtype raises an exception instead of writing a
		// partial message.
		if(obj.GetType() != typeof(ElnoRa.DBResponseMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ElnoRa.DBResponseMessage), obj.GetType());
		string  result = obj.result;
			// Null and empty strings are both omitted, so on the wire the two cannot be told
			// apart. The same rule applies to fields 9, 10, 20 and 22.
			if(result != null)
			if(result != "")
		{
			// Wire type String is the length-delimited type, so field 1 gets the single tag byte
			// (1 << 3) | 2 = 0x0A. WriteString follows it with a byte-length prefix and the UTF-8
			// text.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(result, writer);
		}
		ElnoRa.DBUserInfo userInfo = obj.userinfo;
			// A null reference writes nothing; there is no marker for an explicitly absent
			// sub-message.
			if(userInfo != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			// StartSubItem opens the length-delimited frame and returns a token. The nested Write
			// must run before EndSubItem, which uses that token to fill in the length. Swapping
			// the order, or ending with another item's token, corrupts the framing for the rest of
			// the stream.
			ProtoBuf.SubItemToken userInfoToken = ProtoBuf.ProtoWriter.StartSubItem(userInfo, writer);
			Write(userInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(userInfoToken, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBBuildingBase> buildingBaseList = obj.buildingbase;
			// Repeated message fields are written unpacked, so every element gets its own header
			// carrying field number 3. A list of three buildings therefore produces three separate
			// field-3 records. A null list and an empty list both write nothing.
			if(buildingBaseList != null)
			foreach(ElnoRa.DBBuildingBase buildingBase in buildingBaseList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken buildingBaseToken = ProtoBuf.ProtoWriter.StartSubItem(buildingBase, writer);
			Write(buildingBase, writer);
			ProtoBuf.ProtoWriter.EndSubItem(buildingBaseToken, writer);
		}
		ElnoRa.DBBuildingCore buildingInfo = obj.setbuildinginfo;
			if(buildingInfo != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken buildingInfoToken = ProtoBuf.ProtoWriter.StartSubItem(buildingInfo, writer);
			Write(buildingInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(buildingInfoToken, writer);
		}
		// Field 5 and field 29 share the element type DBAllBuilding and go through the same Write
		// overload; only the field number keeps them apart on the wire.
		System.Collections.Generic.List<ElnoRa.DBAllBuilding> allBuildingList = obj.allbuilding;
			if(allBuildingList != null)
			foreach(ElnoRa.DBAllBuilding allBuilding in allBuildingList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken allBuildingToken = ProtoBuf.ProtoWriter.StartSubItem(allBuilding, writer);
			Write(allBuilding, writer);
			ProtoBuf.ProtoWriter.EndSubItem(allBuildingToken, writer);
		}
		ElnoRa.DBGradeTree gradeTree = obj.gradetree;
			if(gradeTree != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken gradeTreeToken = ProtoBuf.ProtoWriter.StartSubItem(gradeTree, writer);
			Write(gradeTree, writer);
			ProtoBuf.ProtoWriter.EndSubItem(gradeTreeToken, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBAmmoInfo> ammoInfoList = obj.ammoinfo;
			if(ammoInfoList != null)
			foreach(ElnoRa.DBAmmoInfo ammoInfo in ammoInfoList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken ammoInfoToken = ProtoBuf.ProtoWriter.StartSubItem(ammoInfo, writer);
			Write(ammoInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(ammoInfoToken, writer);
		}
		// DBSkillInfo is used both here and for field 17, again distinguished only by field
		// number.
		System.Collections.Generic.List<ElnoRa.DBSkillInfo> skillInfoList = obj.skillinfo;
			if(skillInfoList != null)
			foreach(ElnoRa.DBSkillInfo skillInfo in skillInfoList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken skillInfoToken = ProtoBuf.ProtoWriter.StartSubItem(skillInfo, writer);
			Write(skillInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(skillInfoToken, writer);
		}
		string  experienceId = obj.experienceid;
			if(experienceId != null)
			if(experienceId != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(experienceId, writer);
		}
		string  experienceName = obj.experiencename;
			if(experienceName != null)
			if(experienceName != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(experienceName, writer);
		}
		// Unlike the single string fields, list entries are not filtered. An empty string inside
		// the list is still written as a zero-length field-11 record.
		System.Collections.Generic.List<string> userSkillList = obj.userhaveskill;
			if(userSkillList != null)
			foreach(string userSkill in userSkillList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(userSkill, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBUserEquipmentInfo> equipmentInfoList = obj.equipmentinfo;
			if(equipmentInfoList != null)
			foreach(ElnoRa.DBUserEquipmentInfo equipmentInfo in equipmentInfoList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken equipmentInfoToken = ProtoBuf.ProtoWriter.StartSubItem(equipmentInfo, writer);
			Write(equipmentInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(equipmentInfoToken, writer);
		}
		ElnoRa.DBUserAttackEquipment userAttack = obj.userattack;
			if(userAttack != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken userAttackToken = ProtoBuf.ProtoWriter.StartSubItem(userAttack, writer);
			Write(userAttack, writer);
			ProtoBuf.ProtoWriter.EndSubItem(userAttackToken, writer);
		}
		int  aiNums = obj.ainums;
			// Zero is treated as unset and omitted. Int32 values go out as varints: aiNums = 3
			// becomes tag 0x70 ((14 << 3) | 0 = 112) followed by the byte 0x03. A negative value
			// is sign-extended and takes ten bytes.
			if(aiNums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(aiNums, writer);
		}
		int  waitingTime = obj.waitingtime;
			if(waitingTime != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(waitingTime, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBExperience> experienceList = obj.experiencelist;
			if(experienceList != null)
			foreach(ElnoRa.DBExperience experience in experienceList) {
			// From field 16 on, the tag no longer fits in seven bits: (16 << 3) | 2 = 130, so the
			// header here is two varint bytes, 0x82 0x01.
			ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken experienceToken = ProtoBuf.ProtoWriter.StartSubItem(experience, writer);
			Write(experience, writer);
			ProtoBuf.ProtoWriter.EndSubItem(experienceToken, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBSkillInfo> clothingInfoList = obj.clothinginfo;
			if(clothingInfoList != null)
			foreach(ElnoRa.DBSkillInfo clothingInfo in clothingInfoList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken clothingInfoToken = ProtoBuf.ProtoWriter.StartSubItem(clothingInfo, writer);
			Write(clothingInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(clothingInfoToken, writer);
		}
		// Fields 18, 19 and 21 follow the same zero-means-omitted rule as field 14, so a genuine
		// value of 0 cannot be sent distinctly from an unset one.
		int  buyRatio = obj.buyratio;
			if(buyRatio != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(buyRatio, writer);
		}
		int  bakNum = obj.baknum;
			if(bakNum != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(bakNum, writer);
		}
		string  bakStr = obj.bakstr;
			if(bakStr != null)
			if(bakStr != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(bakStr, writer);
		}
		int  maxPlayers = obj.maxplayers;
			if(maxPlayers != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(maxPlayers, writer);
		}
		string  bbsStr = obj.bbsstr;
			if(bbsStr != null)
			if(bbsStr != "")
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(bbsStr, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBUserUnit> userUnitList = obj.userunit;
			if(userUnitList != null)
			foreach(ElnoRa.DBUserUnit userUnit in userUnitList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken userUnitToken = ProtoBuf.ProtoWriter.StartSubItem(userUnit, writer);
			Write(userUnit, writer);
			ProtoBuf.ProtoWriter.EndSubItem(userUnitToken, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBUserFriends> friendList = obj.friendlist;
			if(friendList != null)
			foreach(ElnoRa.DBUserFriends friend in friendList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken friendToken = ProtoBuf.ProtoWriter.StartSubItem(friend, writer);
			Write(friend, writer);
			ProtoBuf.ProtoWriter.EndSubItem(friendToken, writer);
		}
		// The DBGradeTree type appears singly as field 6 and as a list here. A reader must look at
		// the field number to know which of the two a record belongs to.
		System.Collections.Generic.List<ElnoRa.DBGradeTree> gradeTreeList = obj.gradetreelist;
			if(gradeTreeList != null)
			foreach(ElnoRa.DBGradeTree gradeTreeItem in gradeTreeList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken gradeTreeItemToken = ProtoBuf.ProtoWriter.StartSubItem(gradeTreeItem, writer);
			Write(gradeTreeItem, writer);
			ProtoBuf.ProtoWriter.EndSubItem(gradeTreeItemToken, writer);
		}
		System.Collections.Generic.List<ElnoRa.BatchInfo> taskInfoList = obj.taskinfo;
			if(taskInfoList != null)
			foreach(ElnoRa.BatchInfo taskInfo in taskInfoList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(26, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken taskInfoToken = ProtoBuf.ProtoWriter.StartSubItem(taskInfo, writer);
			Write(taskInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(taskInfoToken, writer);
		}
		// taskinfo and tasklist both hold BatchInfo elements and are written with identical steps
		// under field numbers 26 and 27.
		System.Collections.Generic.List<ElnoRa.BatchInfo> taskList = obj.tasklist;
			if(taskList != null)
			foreach(ElnoRa.BatchInfo task in taskList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(27, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken taskToken = ProtoBuf.ProtoWriter.StartSubItem(task, writer);
			Write(task, writer);
			ProtoBuf.ProtoWriter.EndSubItem(taskToken, writer);
		}
		int  taskNums = obj.tasknums;
			if(taskNums != default(int)) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(28, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(taskNums, writer);
		}
		System.Collections.Generic.List<ElnoRa.DBAllBuilding> bigInfoList = obj.biginfo;
			if(bigInfoList != null)
			foreach(ElnoRa.DBAllBuilding bigInfo in bigInfoList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(29, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken bigInfoToken = ProtoBuf.ProtoWriter.StartSubItem(bigInfo, writer);
			Write(bigInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(bigInfoToken, writer);
		}
		// packagetype reuses DBBuildingBase from field 3 and is emitted under field 30, the
		// highest number this method writes.
		System.Collections.Generic.List<ElnoRa.DBBuildingBase> packageTypeList = obj.packagetype;
			if(packageTypeList != null)
			foreach(ElnoRa.DBBuildingBase packageType in packageTypeList) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken packageTypeToken = ProtoBuf.ProtoWriter.StartSubItem(packageType, writer);
			Write(packageType, writer);
			ProtoBuf.ProtoWriter.EndSubItem(packageTypeToken, writer);
		}
		// This runs last so that any unrecognised field data the object holds from an earlier
		// deserialisation is appended after the known fields. That lets a read-then-write round
		// trip keep field numbers this method does not handle.
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}
}
