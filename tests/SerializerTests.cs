/*
 * Checks that RPCSerializer writes request and response messages and reads them back unchanged.
 * Each test builds a message with nested records and lists, passes it through RoundTrip, and hands
 * both objects to AssertSame. AssertSame walks the two objects together and builds a path string,
 * so a failure names the exact field that differs.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using ElnoRa;
using Xunit;

public class SerializerTests
{
    /// <summary>
    /// Serializes into a fresh memory stream, then deserializes from that same stream as typeof(T)
    /// with null as the second argument, and casts the result to T.
    /// </summary>
    static T RoundTrip<T>(T _msg)
    {
        RPCSerializer _serializer = new RPCSerializer();
        using (MemoryStream _stream = new MemoryStream())
        {
            _serializer.Serialize(_stream, _msg);
            // Writing leaves the position at the end of the data, so without rewinding,
            // Deserialize would start reading after everything that was written.
            _stream.Position = 0;
            return (T)_serializer.Deserialize(_stream, null, typeof(T));
        }
    }

    /// <summary>
    /// Compares every public property, going into nested ElnoRa records and lists.
    /// </summary>
    static void AssertSame(object _expected, object _actual, string _path)
    {
        // Nulls, strings and value types end the recursion and are compared with Equals, so a null
        // expected value passes only if the actual value is also null.
        if (_expected == null || _expected is string || _expected.GetType().IsValueType)
        {
            Assert.True(Equals(_expected, _actual), _path + ": " + _expected + " != " + _actual);
            return;
        }
        // Checked before the IList branch, because a byte[] is also an IList, so byte arrays are
        // compared whole in one assertion.
        if (_expected is byte[])
        {
            Assert.Equal((byte[])_expected, (byte[])_actual);
            return;
        }
        // Without this check, a null actual value would throw in the cast or the reflection below
        // instead of failing with an assertion.
        Assert.NotNull(_actual);
        if (_expected is IList)
        {
            IList _e = (IList)_expected, _a = (IList)_actual;
            // The counts are checked first, so indexing _a in the loop cannot run past its end.
            Assert.True(_e.Count == _a.Count, _path + ".Count");
            for (int i = 0; i != _e.Count; ++i)
                AssertSame(_e[i], _a[i], _path + "[" + i + "]");
            return;
        }
        // Any other object recurses into each public property, giving paths such as
        // "DBResponseMessage.userinfo.username".
        foreach (PropertyInfo _p in _expected.GetType().GetProperties())
            AssertSame(_p.GetValue(_expected), _p.GetValue(_actual), _path + "." + _p.Name);
    }

    [Fact]
    public void ResponseWithUserAndListsReadsBackAsWritten()
    {
        DBResponseMessage _msg = new DBResponseMessage { result = "OK", experiencename = "Private", ainums = 2, baknum = -7, bakstr = "N" };
        _msg.userinfo = new DBUserInfo { userid = "g1", username = "alice", coins = 200, oreprice = 3000, newstatus = 0x4700, isfree = true, viplevel = "S" };
        _msg.setbuildinginfo = new DBBuildingCore { kid = 1234567890123L, mapx = 1.5f, mapangle = -90f, status = "C" };
        _msg.buildingbase.Add(new DBBuildingBase { buildingid = "B1", buildingname = "HQ", totlelevels = 3 });
        _msg.packagetype.Add(new DBBuildingBase { buildingid = "G1", buildingtype = 1 });
        // Adds a list inside a list element, so the comparison has to go two levels deep.
        _msg.packagetype[0].messageattachment.Add(new DBMessageAttachment { attachmenttype = "O", attachmentnum = 1000 });
        _msg.allbuilding.Add(new DBAllBuilding { kid = 1001, buildingname = "HQ", levels = 1, mapz = 2.25f });
        _msg.gradetreelist.Add(new DBGradeTree { treeid = 101, treename = "HQ", levels = 1, parentid = 102 });
        _msg.skillinfo.Add(new DBSkillInfo { skillid = "S01", skillname = "ESA", unit = "1|2", slotcode = 1 });
        _msg.experiencelist.Add(new DBExperience { experienceid = "R1", treename = "Private", levels = 1, slotnum = 1 });
        _msg.equipmentinfo.Add(new DBUserEquipmentInfo { ammocode = "A1", ammoname = "AP30", explosionrange = 3.5f, ammonum = 100 });
        _msg.userunit.Add(new DBUserUnit { wid = 9, unitcode = "1", isactive = "Y" });
        _msg.friendlist.Add(new DBUserFriends { friendid = "g2", friendname = "bob", fmid = 5, msgtype = 1 });
        _msg.taskinfo.Add(new BatchInfo { tasktypeid = "T01", totlenums = 5, utid = 77 });
        _msg.taskinfo[0].attachments.Add(new DBMessageAttachment { attachmenttype = "A", attachmentcode = "A2", attachmentnum = 10 });
        _msg.userhaveskill.Add("S01");
        _msg.userhaveskill.Add("S02");

        DBResponseMessage _back = RoundTrip(_msg);

        AssertSame(_msg, _back, "DBResponseMessage");
        Assert.Equal("alice", _back.userinfo.username);
    }

    [Fact]
    public void RequestReadsBackAsWritten()
    {
        // Mixes negative and fractional floats with strings and ints, so each field type is
        // written and read back.
        RequestMessage _msg = new RequestMessage { guid = "g1", user = "alice", pwd = "e10adc3949ba59abbe56e057f20f883e", weaponid = "Linux",
            x = 1f, y = -2.5f, z = 3f, angle = 90f, treeid = 11, kid = 42, levels = 2, status = -1, record = 5, codenumber = "CODE" };
        _msg.batchinfo.Add(new BatchInfo { requestcode = "A1", number = 3 });
        _msg.attachments.Add(new DBMessageAttachment { attachment = "ore", attachmenttype = "O", attachmentnum = 50 });

        AssertSame(_msg, RoundTrip(_msg), "RequestMessage");
    }
}
