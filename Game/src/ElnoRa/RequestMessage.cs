/*
 * Defines protobuf-net contracts for a client request and the batch records it can carry.
 * RequestMessage holds a repeated list of BatchInfo submessages. RequestMessage and each BatchInfo
 * also keep their own separate repeated list of DBMessageAttachment, the record declared alongside
 * RPCMessage. Scalars equal to their declared defaults are omitted, so only the members a sender
 * sets reach the wire. Lists are get-only and filled in place during deserialization. Fields with
 * undeclared numbers are kept in each class's extension store and written back on reserialization.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ElnoRa
{

    /// <summary>
    /// One batch record inside RequestMessage.batchinfo, declaring 17 fields. A tag is the field
    /// number shifted left three bits with the wire type in the low bits. Numbers 1 to 15 therefore
    /// fit in one tag byte, while 16 and 17 need two, since 16 &lt;&lt; 3 = 128 no longer fits in a
    /// single varint byte.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BatchInfo")]
    public class BatchInfo : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// An empty string equals the DefaultValue and is not written, so an empty requestcode and
        /// an absent one read back the same.
        /// </summary>
        private string _requestcode = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"requestcode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string requestcode
        {
          get { return _requestcode; }
          set { _requestcode = value; }
        }

        /// <summary>
        /// number, totlenums and currnums are separate varint ints. This class does not relate
        /// currnums to totlenums or reject negative values, each of which would encode as ten
        /// bytes.
        /// </summary>
        private int _number = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int number
        {
          get { return _number; }
          set { _number = value; }
        }

        private string _tasktypeid = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"tasktypeid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tasktypeid
        {
          get { return _tasktypeid; }
          set { _tasktypeid = value; }
        }

        private string _taskname = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"taskname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string taskname
        {
          get { return _taskname; }
          set { _taskname = value; }
        }

        private string _taskmemo = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"taskmemo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string taskmemo
        {
          get { return _taskmemo; }
          set { _taskmemo = value; }
        }

        private int _totlenums = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"totlenums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int totlenums
        {
          get { return _totlenums; }
          set { _totlenums = value; }
        }

        private int _tasktype = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"tasktype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tasktype
        {
          get { return _tasktype; }
          set { _tasktype = value; }
        }

        /// <summary>
        /// endhour and validdate are bare ints with no unit or range check here. A 0 is omitted
        /// from the wire like any other default.
        /// </summary>
        private int _endhour = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"endhour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int endhour
        {
          get { return _endhour; }
          set { _endhour = value; }
        }

        private int _validdate = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"validdate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int validdate
        {
          get { return _validdate; }
          set { _validdate = value; }
        }

        private int _attachmentnums = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"attachmentnums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int attachmentnums
        {
          get { return _attachmentnums; }
          set { _attachmentnums = value; }
        }

        /// <summary>
        /// FixedSize makes utid an 8-byte field whenever it is nonzero, so large values cost no
        /// more than small ones.
        /// </summary>
        private long _utid = default(long);
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"utid", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long utid
        {
          get { return _utid; }
          set { _utid = value; }
        }

        private string _userid = "";
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"userid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string userid
        {
          get { return _userid; }
          set { _userid = value; }
        }

        private int _currnums = default(int);
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"currnums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int currnums
        {
          get { return _currnums; }
          set { _currnums = value; }
        }

        /// <summary>
        /// startdate and enddate travel as strings. Nothing here parses them or checks that one
        /// precedes the other.
        /// </summary>
        private string _startdate = "";
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"startdate", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string startdate
        {
          get { return _startdate; }
          set { _startdate = value; }
        }

        private string _enddate = "";
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"enddate", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string enddate
        {
          get { return _enddate; }
          set { _enddate = value; }
        }

        private string _flag = "";
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"flag", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string flag
        {
          get { return _flag; }
          set { _flag = value; }
        }

        /// <summary>
        /// Field 17, so its tag takes two bytes. Each DBMessageAttachment is a nested submessage
        /// appended into this get-only list on read. This list is distinct from
        /// RequestMessage.attachments.
        /// </summary>
        private readonly global::System.Collections.Generic.List<DBMessageAttachment> _attachments = new global::System.Collections.Generic.List<DBMessageAttachment>();
        [global::ProtoBuf.ProtoMember(17, Name = @"attachments", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<DBMessageAttachment> attachments
        {
          get { return _attachments; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Declares 21 optional fields in one message. A sender sets only the members it needs, and
    /// every scalar left at its default is omitted, so a sparse request stays small on the wire.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RequestMessage")]
    public class RequestMessage : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Same lazily created store as in the other contracts; unknown field numbers from a newer
        /// sender are kept here rather than dropped.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        private string _guid = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string guid
        {
          get { return _guid; }
          set { _guid = value; }
        }

        /// <summary>
        /// A float with FixedSize takes four bytes plus its tag when written. A value of exactly 0
        /// equals the default and is skipped, so it reads back from the initializer rather than
        /// from the wire.
        /// </summary>
        private float _x = default(float);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float x
        {
          get { return _x; }
          set { _x = value; }
        }

        private float _z = default(float);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"z", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float z
        {
          get { return _z; }
          set { _z = value; }
        }

        private int _treeid = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"treeid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int treeid
        {
          get { return _treeid; }
          set { _treeid = value; }
        }

        private string _buildingid = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"buildingid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string buildingid
        {
          get { return _buildingid; }
          set { _buildingid = value; }
        }

        private int _levels = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"levels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int levels
        {
          get { return _levels; }
          set { _levels = value; }
        }

        /// <summary>
        /// Written as an 8-byte fixed field when nonzero, in the same way as utid in BatchInfo.
        /// </summary>
        private long _kid = default(long);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"kid", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long kid
        {
          get { return _kid; }
          set { _kid = value; }
        }

        private string _productid = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"productid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string productid
        {
          get { return _productid; }
          set { _productid = value; }
        }

        private string _ammocode = "";
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"ammocode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ammocode
        {
          get { return _ammocode; }
          set { _ammocode = value; }
        }

        private string _user = "";
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string user
        {
          get { return _user; }
          set { _user = value; }
        }

        /// <summary>
        /// Like user, an empty pwd equals the default and is not written at all.
        /// </summary>
        private string _pwd = "";
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"pwd", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string pwd
        {
          get { return _pwd; }
          set { _pwd = value; }
        }

        private string _skillid = "";
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"skillid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string skillid
        {
          get { return _skillid; }
          set { _skillid = value; }
        }

        private string _experienceid = "";
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"experienceid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string experienceid
        {
          get { return _experienceid; }
          set { _experienceid = value; }
        }

        private string _weaponid = "";
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"weaponid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string weaponid
        {
          get { return _weaponid; }
          set { _weaponid = value; }
        }

        /// <summary>
        /// y is field 15 while x and z are 2 and 3. protobuf-net writes members in field-number
        /// order, so on the wire y comes after weaponid. 15 is the last number whose tag fits in
        /// one byte.
        /// </summary>
        private float _y = default(float);
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float y
        {
          get { return _y; }
          set { _y = value; }
        }

        /// <summary>
        /// From field 16 on, each tag takes two bytes. For this fixed 32-bit float, (16 &lt;&lt; 3)
        /// | 5 = 133, which is above 127 and needs two varint bytes.
        /// </summary>
        private float _angle = default(float);
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float angle
        {
          get { return _angle; }
          set { _angle = value; }
        }

        /// <summary>
        /// Repeated nested BatchInfo messages. Deserializing into an existing instance appends to
        /// whatever the list already holds.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BatchInfo> _batchinfo = new global::System.Collections.Generic.List<BatchInfo>();
        [global::ProtoBuf.ProtoMember(17, Name = @"batchinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BatchInfo> batchinfo
        {
          get { return _batchinfo; }
        }

        /// <summary>
        /// Request-level attachments, independent of the attachments inside each BatchInfo. A
        /// reader that needs every attachment must look in both places.
        /// </summary>
        private readonly global::System.Collections.Generic.List<DBMessageAttachment> _attachments = new global::System.Collections.Generic.List<DBMessageAttachment>();
        [global::ProtoBuf.ProtoMember(18, Name = @"attachments", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<DBMessageAttachment> attachments
        {
          get { return _attachments; }
        }

        /// <summary>
        /// status and record are plain varint ints. Negative values are accepted but each costs ten
        /// bytes, and 0 is omitted.
        /// </summary>
        private int _status = default(int);
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int status
        {
          get { return _status; }
          set { _status = value; }
        }

        private int _record = default(int);
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"record", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int record
        {
          get { return _record; }
          set { _record = value; }
        }

        private string _codenumber = "";
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"codenumber", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string codenumber
        {
          get { return _codenumber; }
          set { _codenumber = value; }
        }

        /// <summary>
        /// protobuf-net calls this to reach the extension store; the ref argument lets the first
        /// call with createIfMissing true store the new instance in extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    }

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
