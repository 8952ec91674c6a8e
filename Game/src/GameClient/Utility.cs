/*
 * Provides three services to the network layer. The first is one protobuf serializer, created on
 * first use and shared by every thread. The second is the main-thread dispatch of each queued
 * MessageObject to its MessageInvoker handler, passing the one payload field that matches its
 * netmsg. The third is a tagged binary encoding of remote call argument lists. In that encoding
 * Write and WriteValue produce bytes that Read and ReadValue consume in exactly the same order, so
 * any change to a tag or a field order must be made on both sides together. Also shared here are
 * the relay counter pre and the reusable KMsg objects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ElnoRa;
using UnityEngine;

namespace GameClient
{
    /// <summary>
    /// Shared helpers of the network layer: the one protobuf serializer, the main-thread dispatch of
    /// queued replies to MessageInvoker, and the encoding of remote call arguments.
    /// </summary>
    class Utility
    {
        // RPC argument tags. The relay server passes the bytes on unchanged, so only the two ends
        // have to agree; a tag is one byte in front of each value.
        private const byte TAG_NULL = 0;
        /// <summary>
        /// Enums are written under this tag too (see WriteValue), so ReadValue gives them back as a
        /// plain boxed int, and the receiver has to cast it to the enum again.
        /// </summary>
        private const byte TAG_INT = 1;
        private const byte TAG_FLOAT = 2;
        private const byte TAG_BOOL = 3;
        private const byte TAG_STRING = 4;
        private const byte TAG_VECTOR3 = 5;
        private const byte TAG_QUATERNION = 6;
        /// <summary>
        /// A single view id is written as a present flag, its int id, then its owner guid as
        /// flagged text (WriteViewID).
        /// </summary>
        private const byte TAG_VIEWID = 7;
        /// <summary>
        /// Followed by an int32 element count, then each element in the TAG_VIEWID form without its
        /// own tag byte; elements may be null.
        /// </summary>
        private const byte TAG_VIEWID_ARRAY = 8;
        /// <summary>
        /// Only the player's guid travels; the reader builds a new NetworkPlayer from it.
        /// </summary>
        private const byte TAG_PLAYER = 9;

        /// <summary>
        /// Stays null until the first getRPCSerializer call, which creates it under lockSerializer.
        /// </summary>
        private static RPCSerializer serializer = null;
        private static object lockSerializer = new object();

        /// <summary>
        /// Counter stamped into every relayed RPCMessage (targetLen) by NetworkHelper.
        /// </summary>
        public static int pre = 0;

        /// <summary>
        /// Message objects reused by NetworkView.Execute, one per argument count. They are only
        /// touched on the main thread.
        /// </summary>
        public static KMsg m_msg = new KMsg();
        public static KMsg1 m_msg1 = new KMsg1();
        public static KMsg2 m_msg2 = new KMsg2();
        public static KMsg3 m_msg3 = new KMsg3();
        public static KMsg4 m_msg4 = new KMsg4();
        public static KMsg5 m_msg5 = new KMsg5();
        public static KMsg6 m_msg6 = new KMsg6();
        public static KMsg7 m_msg7 = new KMsg7();
        public static KMsg8 m_msg8 = new KMsg8();
        public static KMsg9 m_msg9 = new KMsg9();
        public static KMsg10 m_msg10 = new KMsg10();
        public static KMsg11 m_msg11 = new KMsg11();
        public static KMsg12 m_msg12 = new KMsg12();
        public static KMsg13 m_msg13 = new KMsg13();

        /// <summary>
        /// One serializer for the whole client. The precompiled model keeps no state between calls,
        /// so the receive thread, the thread pool and the main thread may all use it at once.
        /// </summary>
        public static RPCSerializer getRPCSerializer()
        {
            // First check without the lock, so calls after creation never wait on lockSerializer.
            if (serializer == null)
            {
                lock (lockSerializer)
                {
                    // Checked again inside the lock, because two threads may both have seen null
                    // above; only the first to enter constructs, the second returns the same
                    // instance.
                    if (serializer == null)
                    {
                        serializer = new RPCSerializer();
                    }
                }
            }
            return serializer;
        }

        /// <summary>
        /// Runs on the main thread (KNetworkService.Update): hands one queued reply to the
        /// MessageInvoker handler of the same name. A handler that throws is logged so the rest of
        /// the queue is still handled.
        /// </summary>
        public static void DealMessage(MessageObject o)
        {
            if (o == null)
            {
                return;
            }
            try
            {
                // The case decides which payload field is read. Relayed RPCs (Message,
                // PingPackage) use message, database replies use dbresponsemessage, room and relay
                // replies use responsemessage, Error and ReceiveServerInfo use msg, and Heartbeat
                // uses byteContext. For example, the object Network.RegisterLocalHost queues has
                // netmsg RegisterHost and responsemessage.result "OK", so it reaches
                // RegisterHostInvoke as a real room registration would.
                switch (o.netmsg)
                {
                // A call relayed by the server from another peer; MessageInvoke handles its kinds
                // such as "R", "I" and "D".
                case NetMessage.Message:
                    MessageInvoker.MessageInvoke(o.message);
                    break;
                // Socket or protocol failure text, carried in msg instead of a protobuf reply.
                case NetMessage.Error:
                    MessageInvoker.NetworkErrorInvoke(o.msg);
                    break;
                case NetMessage.Register:
                    MessageInvoker.RegisterInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.RequestBuildingBase:
                    MessageInvoker.RequestBuildingBaseInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.RequestPutBuildingInfo:
                    MessageInvoker.RequestPutBuildingInfoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.UpdateBuildingInfo:
                    MessageInvoker.UpdateBuildingInfoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.RequestBuildingAll:
                    MessageInvoker.RequestBuildingAllInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.FindBuildingInfobyNextLevel:
                    MessageInvoker.FindBuildingInfobyNextLevelInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.UpdateNextLevel:
                    MessageInvoker.UpdateNextLevelInvoke(o.dbresponsemessage);
                    break;
                // Server push with no request (frame type TIMERTASK); the handler gets the
                // database reply that carries the timer mail or ETaskCategory notice.
                case NetMessage.TimerTask:
                    MessageInvoker.RecieveTimerTask(o.dbresponsemessage);
                    break;
                case NetMessage.TransmitOtherUser:
                    MessageInvoker.TransmitOtherUserInvoke(o.responsemessage);
                    break;
                case NetMessage.CreateUserInfo:
                    MessageInvoker.CreateUserInfoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.LoginbyUserInfo:
                    MessageInvoker.LoginbyUserInfoInvoke(o.dbresponsemessage);
                    break;
                // Also reached without any server traffic, from the made-up "OK" reply of a PVE or
                // offline host.
                case NetMessage.RegisterHost:
                    MessageInvoker.RegisterHostInvoke(o.responsemessage);
                    break;
                case NetMessage.RequestHostList:
                    MessageInvoker.RequestHostListInvoke(o.responsemessage);
                    break;
                case NetMessage.RequestOneServer:
                    MessageInvoker.RequestOneServerInvoke(o.responsemessage);
                    break;
                case NetMessage.UnregisterHost:
                    MessageInvoker.UnregisterHostInvoke(o.responsemessage);
                    break;
                case NetMessage.UpdateHostInfo:
                    MessageInvoker.UpdateHostInfoInvoke(o.responsemessage);
                    break;
                case NetMessage.FindProductAmmo:
                    MessageInvoker.FindProductAmmoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.SelectUserAmmoList:
                    MessageInvoker.SelectUserAmmoListInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.SelectUserAttack:
                    MessageInvoker.SelectUserAttackInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.UpgradeUserForResult:
                    MessageInvoker.UpgradeUserForResultInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ModifySystemForConfig:
                    MessageInvoker.ModifySystemForConfigInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ProductOreOrPower:
                    MessageInvoker.ProductOreOrPowerInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ProductAmmo:
                    MessageInvoker.ProductAmmoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.FindProductSkill:
                    MessageInvoker.FindProductSkillInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ProductSkill:
                    MessageInvoker.ProductSkillInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.UserSkill:
                    MessageInvoker.UserSkillInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.FindWeaponSkill:
                    MessageInvoker.FindWeaponSkillInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ClothingSkill:
                    MessageInvoker.ClothingSkillInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ResetDatabase:
                    MessageInvoker.ResetDatabaseInvoke(o.dbresponsemessage);
                    break;
                // The ping answer is an RPCMessage whose ping field holds the request time, not a
                // database reply.
                case NetMessage.PingPackage:
                    MessageInvoker.PingPackageInvoke(o.message);
                    break;
                case NetMessage.BuySomethingByOre:
                    MessageInvoker.BuySomethingByOreInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyOre:
                    MessageInvoker.BuyOreInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyPowerByOre:
                    MessageInvoker.BuyPowerByOreInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.FindRankInfo:
                    MessageInvoker.FindRankInfoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ReadSystemMessage:
                    MessageInvoker.ReadSystemMessageInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyDouble:
                    MessageInvoker.BuyDoubleInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ModifyImage:
                    MessageInvoker.ModifyImageInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ModifyNewUserStatus:
                    MessageInvoker.ModifyNewUserStatusInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.UserLottery:
                    MessageInvoker.UserLotteryInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.SendMsgToAllUser:
                    MessageInvoker.SendMsgToAllUserInvoke(o.responsemessage);
                    break;
                case NetMessage.AddOreOrCoins:
                    MessageInvoker.AddOreOrCoinsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.AddAmmo:
                    MessageInvoker.AddAmmoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.SpeedUp:
                    MessageInvoker.SpeedUpInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyCoins:
                    MessageInvoker.BuyCoinsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyOreByCoins:
                    MessageInvoker.BuyOreByCoinsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyUnitByCoins:
                    MessageInvoker.BuyUnitByCoinsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyUnlimitsOrRenameByCoins:
                    MessageInvoker.BuyUnlimitsOrRenameByCoinsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.CheckSingle:
                    MessageInvoker.CheckSingleInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.GetSingle:
                    MessageInvoker.GetSingleInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.CheckReceipt:
                    MessageInvoker.CheckReceiptInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.SendMsgToOnlineUsers:
                    MessageInvoker.SendMsgToOnlineUsersInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.RequestFriend:
                    MessageInvoker.RequestFriendInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.FindRequestFriend:
                    MessageInvoker.FindRequestFriendInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.DealRequestFriend:
                    MessageInvoker.DealRequestFriendInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.FindUserInfo:
                    MessageInvoker.FindUserInfoInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.SendMessageToUser:
                    MessageInvoker.SendMessageToUserInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.FindUnreadMessage:
                    MessageInvoker.FindUnreadMessageInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.SubscribeMaster:
                    MessageInvoker.SubscribeMasterInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.UnSubscribeMaster:
                    MessageInvoker.UnSubscribeMasterInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.RemoveFriends:
                    MessageInvoker.RemoveFriendsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuySlot:
                    MessageInvoker.BuySlotInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ReceiveTask:
                    MessageInvoker.ReceiveTaskInvoke(o.dbresponsemessage);
                    break;
                // Heartbeat frames are passed on as raw bytes, not decoded here.
                case NetMessage.Heartbeat:
                    MessageInvoker.HeartbeatInvoke(o.byteContext);
                    break;
                case NetMessage.CreateCorp:
                    MessageInvoker.CreateCorpInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.PublicHire:
                    MessageInvoker.PublicHireInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.PublicHireList:
                    MessageInvoker.PublicHireListInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.CorpsLoginLsit:
                    MessageInvoker.CorpsLoginLsitInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.RequestHire:
                    MessageInvoker.RequestHireInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.DealRequestHire:
                    MessageInvoker.DealRequestHireInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.DeleteRequestHire:
                    MessageInvoker.DeleteRequestHireInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.CheckPay:
                    MessageInvoker.CheckPayInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.UpdateLevels:
                    MessageInvoker.UpdateLevelsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyDiamonds:
                    MessageInvoker.BuyDiamondsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.BuyVip:
                    MessageInvoker.BuyVipInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.OfflineRecord:
                    MessageInvoker.OfflineRecordInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.GiftCoins:
                    MessageInvoker.GiftCoinsInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.StartVipGame:
                    MessageInvoker.StartVipGameInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ReceiveVipStatus:
                    MessageInvoker.ReceiveVipStatusInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ReceiveGift:
                    MessageInvoker.ReceiveGiftInvoke(o.dbresponsemessage);
                    break;
                // Server information comes as text in msg.
                case NetMessage.ReceiveServerInfo:
                    MessageInvoker.ReceiveServerInfoInvoke(o.msg);
                    break;
                case NetMessage.LoginSIDGame:
                    MessageInvoker.LoginSIDGameInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ExchangeCode:
                    MessageInvoker.ExchangeCodeInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.QuitTask:
                    MessageInvoker.QuitTaskInvoke(o.dbresponsemessage);
                    break;
                case NetMessage.ReduceCoins:
                    MessageInvoker.ReduceCoinsInvoke(o.dbresponsemessage);
                    break;
                // A NetMessage value without a case here is logged and dropped, so a new message
                // kind never reaches its handler until a case is added.
                default:
                    Debug.LogError("DealMessage: no handler for " + o.netmsg);
                    break;
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, not its stack trace; the caller then goes
                // on with the next queued reply.
                Debug.LogError("DealMessage " + o.netmsg + " error:" + e.Message);
            }
        }

        /// <summary>
        /// A free text message ("M") from another player; nothing in the game consumes it yet, so
        /// it is only logged. The text travels in owner.
        /// </summary>
        public static void ReceiveMessage(RPCMessage message)
        {
            // The sender's source value is logged as given.
            Debug.Log("message from " + message.source + ": " + message.owner);
        }

        /// <summary>
        /// Encodes remote call arguments: a count, then each value as a tag byte and its data.
        /// Enums go as their int value. Any other type throws, since it could not be read back.
        /// </summary>
        public static byte[] Write(params object[] objs)
        {
            // Layout: an int32 count (little-endian, as BinaryWriter writes it), then each value.
            // For example, Write(5, "a") gives 4 count bytes, then tag 1 with 4 int bytes, then
            // tag 4 with a 1-byte length prefix and "a": 12 bytes in all.
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Passing a null array (for instance a bare null literal, which C# binds to the
                // params array itself) encodes zero arguments rather than one null argument.
                int count = (objs == null) ? 0 : objs.Length;
                writer.Write(count);
                for (int i = 0; i < count; i++)
                {
                    WriteValue(writer, objs[i]);
                }
                // Flushes the writer so every written byte is in the stream before ToArray copies
                // it.
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Decodes what Write produced, each value with its original type. Null or empty input gives
        /// no arguments.
        /// </summary>
        public static object[] Read(byte[] data)
        {
            // Gives an empty argument list instead of throwing, matching Write's zero-count case
            // only in spirit: Write itself never produces empty output, since it always writes the
            // 4-byte count.
            if (data == null || data.Length == 0)
            {
                return new object[0];
            }
            using (MemoryStream stream = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // The count and each tag are taken exactly as Write wrote them; bytes left after
                // the last value are ignored.
                int count = reader.ReadInt32();
                object[] objs = new object[count];
                for (int i = 0; i < count; i++)
                {
                    objs[i] = ReadValue(reader);
                }
                return objs;
            }
        }

        /// <summary>
        /// The order of the checks matters. A boxed enum is not "is int", so it falls through to
        /// the Enum branch near the end. Other primitives such as long, double or byte are not
        /// matched and end in the exception.
        /// </summary>
        private static void WriteValue(BinaryWriter writer, object obj)
        {
            if (obj == null)
            {
                writer.Write(TAG_NULL);
            }
            else if (obj is int)
            {
                writer.Write(TAG_INT);
                writer.Write((int)obj);
            }
            else if (obj is float)
            {
                writer.Write(TAG_FLOAT);
                writer.Write((float)obj);
            }
            else if (obj is bool)
            {
                writer.Write(TAG_BOOL);
                writer.Write((bool)obj);
            }
            else if (obj is string)
            {
                writer.Write(TAG_STRING);
                // BinaryWriter writes a 7-bit-encoded length prefix followed by the UTF-8 bytes;
                // null never gets here because the first branch catches it.
                writer.Write((string)obj);
            }
            else if (obj is Vector3)
            {
                // Three floats, 12 bytes, in x, y, z order, which ReadValue reads back in the same
                // order.
                Vector3 v = (Vector3)obj;
                writer.Write(TAG_VECTOR3);
                writer.Write(v.x);
                writer.Write(v.y);
                writer.Write(v.z);
            }
            else if (obj is Quaternion)
            {
                // Written x, y, z, w, the same order as the Quaternion constructor arguments used
                // in ReadValue.
                Quaternion q = (Quaternion)obj;
                writer.Write(TAG_QUATERNION);
                writer.Write(q.x);
                writer.Write(q.y);
                writer.Write(q.z);
                writer.Write(q.w);
            }
            else if (obj is NetworkViewID)
            {
                writer.Write(TAG_VIEWID);
                // Even though obj is not null here, WriteViewID still writes its present flag,
                // keeping one format for single ids and array elements.
                WriteViewID(writer, (NetworkViewID)obj);
            }
            else if (obj is NetworkViewID[])
            {
                NetworkViewID[] ids = (NetworkViewID[])obj;
                writer.Write(TAG_VIEWID_ARRAY);
                // Length first, so ReadValue can size the array before reading the elements.
                writer.Write(ids.Length);
                for (int i = 0; i < ids.Length; i++)
                {
                    WriteViewID(writer, ids[i]);
                }
            }
            else if (obj is NetworkPlayer)
            {
                writer.Write(TAG_PLAYER);
                // A player whose guid is still null (before login) is kept apart from an empty
                // guid by WriteText's flag.
                WriteText(writer, ((NetworkPlayer)obj).guid);
            }
            else if (obj is Enum)
            {
                writer.Write(TAG_INT);
                // For example, an enum value 2 goes out as tag 1 followed by int 2.
                // Convert.ToInt32 throws OverflowException for a value outside the int range, such
                // as a large long-based enum value.
                writer.Write(Convert.ToInt32(obj));
            }
            else
            {
                // The exception leaves Write, so no bytes are returned for any of the arguments.
                throw new ArgumentException("RPC argument type not supported: " + obj.GetType());
            }
        }

        private static object ReadValue(BinaryReader reader)
        {
            // The tag alone decides how many bytes follow, so one misread tag shifts every later
            // value.
            byte tag = reader.ReadByte();
            switch (tag)
            {
            case TAG_NULL:
                return null;
            case TAG_INT:
                return reader.ReadInt32();
            case TAG_FLOAT:
                return reader.ReadSingle();
            case TAG_BOOL:
                return reader.ReadBoolean();
            case TAG_STRING:
                return reader.ReadString();
            case TAG_VECTOR3:
                {
                    float x = reader.ReadSingle();
                    float y = reader.ReadSingle();
                    float z = reader.ReadSingle();
                    return new Vector3(x, y, z);
                }
            case TAG_QUATERNION:
                {
                    float x = reader.ReadSingle();
                    float y = reader.ReadSingle();
                    float z = reader.ReadSingle();
                    float w = reader.ReadSingle();
                    return new Quaternion(x, y, z, w);
                }
            case TAG_VIEWID:
                return ReadViewID(reader);
            // Element count first, then each element with its own present flag.
            case TAG_VIEWID_ARRAY:
                {
                    NetworkViewID[] ids = new NetworkViewID[reader.ReadInt32()];
                    for (int i = 0; i < ids.Length; i++)
                    {
                        ids[i] = ReadViewID(reader);
                    }
                    return ids;
                }
            case TAG_PLAYER:
                return new NetworkPlayer(ReadText(reader));
            default:
                // The stream position cannot be recovered after an unknown tag, so the whole Read
                // fails rather than only this value.
                throw new InvalidDataException("RPC argument tag unknown: " + tag);
            }
        }

        // A view id inside an array may be null; a present flag keeps it apart from id 0.
        private static void WriteViewID(BinaryWriter writer, NetworkViewID id)
        {
            // BinaryWriter writes the bool as one byte, 1 for present and 0 for null.
            writer.Write((object)id != null);
            if ((object)id != null)
            {
                // The id comes before the owner guid; ReadViewID reads them in the same order.
                writer.Write(id.id);
                WriteText(writer, id.owner_guid);
            }
        }

        private static NetworkViewID ReadViewID(BinaryReader reader)
        {
            // A false flag means nothing else was written for this id.
            if (!reader.ReadBoolean())
            {
                return null;
            }
            int id = reader.ReadInt32();
            // The id is read into a local first so that it is consumed before the guid text,
            // matching the write order.
            return new NetworkViewID(id, ReadText(reader));
        }

        // Guids may be null (before login), which BinaryWriter.Write(string) refuses.
        private static void WriteText(BinaryWriter writer, string text)
        {
            // One flag byte, then the length-prefixed string only when text is not null.
            writer.Write(text != null);
            if (text != null)
            {
                writer.Write(text);
            }
        }

        private static string ReadText(BinaryReader reader)
        {
            // A false flag gives null with no further bytes read.
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }
    }
}
