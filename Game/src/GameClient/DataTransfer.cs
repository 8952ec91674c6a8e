using System;

namespace GameClient
{
    /// <summary>
    /// Frame header codec shared by the client and the game server. A frame is a 16-byte header,
    /// then an extra block of hLen bytes, then a protobuf body of cLen bytes.
    ///
    ///   0-1   magic 0x45 0x52 ("ER")
    ///   2     channel: 72 database/lobby, 65 relay/rooms, 90 heartbeat
    ///   3     type: the request number, or one of the reply constants below
    ///   4-7   hLen, int32 (BitConverter, machine order)
    ///   8-11  cLen, int32 (BitConverter, machine order)
    ///   12-15 checksum of bytes 0-11, int32 (BitConverter)
    ///
    /// Nothing is scrambled: the decoded header is the header as sent.
    /// </summary>
    public class DataTransfer
    {
        public const int HEADER_LENGTH = 16;
        public const byte MAGIC0 = 0x45;
        public const byte MAGIC1 = 0x52;

        // Channel 72 replies. Each one carries the number of the request it answers, so a
        // request of type t is answered by a frame of type t.
        public const byte PK_SB_MESSAGE = 82;               // RegisterGUID; on channel 65 a relayed RPCMessage
        public const byte PK_SB_MYBASE = 66;                // RequestBuildingBase
        public const byte PK_SB_SUBMITBUILDINGINFO = 80;    // PutBuildingInfo
        public const byte PK_SB_UPDATEBUILDINGINFO = 77;    // UpdateBuildingInfo
        public const byte PK_SB_ALLBUILDING = 65;           // RequestBuildingAll
        public const byte PK_SB_SEARCHNEXTLEVEL = 78;       // FindBuildingInfobyNextLevel
        public const byte PK_SB_CREATEUSER = 85;            // CreateUserInfo, CreateUserInfoForPaid
        public const byte PK_SB_LOGINBYUSERINFO = 76;       // LoginbyUserInfo
        public const byte UPDATENEXTLEVEL = 87;             // UpdateNextLevel
        public const byte PK_SB_SEARCHPRODUCTAMMO = 68;     // FindProductAmmo
        public const byte PK_SB_SEARCHPRODUCTSKILL = 69;    // FindProductSkill
        public const byte PK_SB_LOADPRODUCTAMMO = 70;       // ProductAmmo
        public const byte PK_SB_LOADPRODUCTSKILL = 71;      // ProductSkill
        public const byte PK_SB_USESKILL = 72;              // UserSkill
        public const byte PK_SB_USEWEAPONSKILL = 73;        // FindWeaponSkill
        public const byte PK_SB_USECLOTHINGSKILL = 74;      // ClothingSkill, NOClothingSkill
        public const byte PK_SB_CHONGZHUANG = 67;           // SelectUserAmmoList
        public const byte PK_SB_GONGJI = 75;                // SelectUserAttack
        public const byte PK_SB_UPGRADEUSER = 79;           // UpgradeUserForResult
        public const byte PK_SB_MODIFYSYSTEMFORCONFIG = 81; // ModifySystemForConfig
        public const byte PK_SB_SEARCHPRODUCTORE = 83;      // ProductOreOrPower
        public const byte PK_SB_RESETDATABASE = 86;         // ResetDatabase
        public const byte PK_SB_BUYWORES = 90;              // BuySomethingByOre
        public const byte PK_SB_BUYORE = 89;                // BuyOre
        public const byte PK_SB_BUYPOWER = 97;              // BuyPowerByOre
        public const byte PK_SB_LOADSAVERANK = 98;          // FindRankInfo
        public const byte PK_SB_READMESSAGE = 99;           // ReadSystemMessage
        public const byte PK_SB_BUYDOUBLE = 100;            // BuyDouble, AddDouble
        public const byte PK_SB_SETICON = 101;              // ModifyImage
        public const byte PK_SB_NOVICE = 102;               // ModifyNewUserStatus
        public const byte PK_SB_CHOUJIANG = 103;            // UserLottery
        public const byte PK_SB_ADDPOWER = 104;             // AddOreOrCoins
        public const byte PK_SB_CHARGEAMMO = 106;           // AddAmmo
        public const byte PK_SB_LIJISHENGJI = 107;          // SpeedUpFree, SpeedUpPaid
        public const byte PK_SB_BUYEXP = 108;               // BuyCoins
        public const byte PK_SB_BUYORETOCOINS = 110;        // BuyOreByCoins
        public const byte PK_SB_BUYARMYTOCOINS = 111;       // BuyUnitByCoins, BuyUnitInTimeByCoins
        public const byte PK_SB_BUYUNLIMITSANDRENAME = 113; // BuyUnlimitsByCoins, BuyRenameByCoins
        public const byte PK_SB_CHECKSINGLE = 114;          // CheckSingleByFree, CheckSingleByPaid
        public const byte PK_SB_GETSINGLE = 115;            // GetSingle
        public const byte PK_SB_CHECKRECEIPT = 118;         // CheckReceipt
        public const byte PK_SB_SENDMSGTOONLINEUSERS = 119; // SendMsgToOnlineUsers
        public const byte PK_SB_FINDFRIEND = 120;           // FindUserInfo
        public const byte PK_SB_MYFRENDMSG = 121;           // RequestFriend
        public const byte PK_SB_ADDFRIEND = 122;            // DealRequestFriendForYES/NO
        public const byte CAOZUO = 1;                       // FindRequestFriend
        public const byte PK_SB_SENDCHAT = 2;               // SendMessageToUser
        public const byte PK_SB_ONLINE = 3;                 // FindUnreadMessage
        public const byte PK_SB_SETMASTER = 4;              // SubscribeMaster
        public const byte PK_SB_REMOVEMASTER = 5;           // UnSubscribeMaster
        public const byte PK_SB_RENEWMASTER = 6;            // RemoveFriends
        public const byte PK_SB_SETRESECTION = 7;           // BuySlot
        public const byte TASK = 8;                         // ReceiveTask
        public const byte PK_SB_FOUNDATION = 9;             // CreateCorp
        public const byte PK_SB_OPENTRECRUIT = 10;          // PublicHire
        public const byte PK_SB_LOADTRECRUITUSERLIST = 11;  // PublicHireList
        public const byte PK_SB_LOADCHECKUSER = 12;         // CorpsLoginLsit
        public const byte PK_SB_APPLYCORPS = 13;            // RequestHire
        public const byte PK_SB_EXAMINECHECKUSER = 14;      // DealRequestHire
        public const byte PK_SB_LOADCORPSLIST = 15;         // DeleteRequestHire
        public const byte PK_SB_UPLOAD = 16;                // CheckPay
        public const byte PK_SB_BUYDIAMOND = 17;            // BuyDiamonds
        public const byte PK_SB_BUYVIP = 18;                // BuyVip
        public const byte PK_SB_UPDATEVIPLEVEL = 19;        // UpdateLevels
        public const byte PK_SB_RESULT = 20;                // OfflineRecord
        public const byte PK_SB_GIFT = 21;                  // GiftCoins
        public const byte PK_SB_RETRIVEGIFT = 22;           // StartVipGame
        public const byte PK_SB_PULLGIFTLIST = 23;          // ReceiveVipStatus
        public const byte PK_SB_MYGIFT = 24;                // ReceiveGift
        public const byte PK_SB_STARTUSERGAME = 25;         // LoginSIDGame
        public const byte PK_SB_LOADVIPCODE = 26;           // ExchangeCode
        public const byte PK_SB_GIVEUPTASK = 27;            // QuitTask
        public const byte PK_SB_REDUCECOINS = 28;           // ReduceCoins

        // Channel 72 push with no request: timer mail and ETaskCategory notices.
        public const byte TIMERTASK = 50;

        // Channel 65 replies, again numbered after their requests. PK_SB_MESSAGE (82) is also
        // used here, for RPCs the server forwards from other players.
        public const byte PK_SB_TRANBYSERVER = 84;          // ack of a relayed RPCMessage (65,84)
        public const byte PK_SB_UNICAST = 65;               // SendMsgToAllUser
        public const byte PK_SB_HOSTLIST = 81;              // RegisterHost
        public const byte PK_SB_SENDHOSTINFO = 75;          // UpdateHostInfo
        public const byte PK_SB_REQHOSTLIST = 70;           // RequestHostList
        public const byte PK_SB_REQONESERVER = 77;          // RequestOneServer
        public const byte PK_SB_UNREG = 85;                 // UnregisterHost
        public const byte PK_SB_PING = 80;                  // PingPackage

        /// <summary>
        /// Builds the 16-byte header of a frame whose extra block is hLen bytes and whose body is
        /// cLen bytes.
        /// </summary>
        public static byte[] createHeader(byte channel, byte type, int hLen, int cLen)
        {
            byte[] header = new byte[HEADER_LENGTH];
            header[0] = MAGIC0;
            header[1] = MAGIC1;
            header[2] = channel;
            header[3] = type;
            BitConverter.GetBytes(hLen).CopyTo(header, 4);
            BitConverter.GetBytes(cLen).CopyTo(header, 8);
            BitConverter.GetBytes(checksum(header)).CopyTo(header, 12);
            return header;
        }

        /// <summary>
        /// Checks the first 16 bytes of h16 (the receive buffer may be longer) and returns them as
        /// a new array, or null when they are not a header: short input, wrong magic, wrong
        /// checksum or a negative length.
        /// </summary>
        public static byte[] analyzeHeader(byte[] h16)
        {
            if (h16 == null || h16.Length < HEADER_LENGTH)
            {
                return null;
            }
            if (h16[0] != MAGIC0 || h16[1] != MAGIC1)
            {
                return null;
            }
            if (BitConverter.ToInt32(h16, 12) != checksum(h16))
            {
                return null;
            }
            if (BitConverter.ToInt32(h16, 4) < 0 || BitConverter.ToInt32(h16, 8) < 0)
            {
                return null;
            }
            byte[] header = new byte[HEADER_LENGTH];
            Array.Copy(h16, header, HEADER_LENGTH);
            return header;
        }

        /// <summary>
        /// Multiply-and-add hash over bytes 0-11, so a shifted or partly overwritten header fails.
        /// </summary>
        private static int checksum(byte[] header)
        {
            uint sum = 0x4552u;
            for (int i = 0; i < 12; i++)
            {
                sum = sum * 31u + header[i];
            }
            return (int)sum;
        }
    }
}
