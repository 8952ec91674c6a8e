/*
 * Builds the client's request packets for the game server and sends them, with one static method
 * for each kind of request. Most methods fill an ElnoRa.RequestMessage, ElnoRa.RPCMessage or
 * ElnoRa.Room and serialize it into a MemoryStream with the serializer from
 * Utility.getRPCSerializer. They then pass the bytes to sendPackage with a channel byte and a type
 * byte. RequestMessage requests go on channel 72, and RPCMessage and Room messages go on channel
 * 65. sendPackage adds a header from DataTransfer.createHeader and writes the packet through the
 * SocketClient instance, which Init and Close manage. The static myguid, set by RegisterGUID, is
 * stamped into RPC and room messages, so those calls should come after registration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.IO;
namespace GameClient
{
	/// <summary>
	/// All members are static. The only state kept in this class is myguid; the socket and its
	/// state live in SocketClient, which is reached through SocketClient.Self and
	/// SocketClient.GetInstance.
	/// </summary>
	class NetworkHelper
	{
		

		/// <summary>
		/// The local player's guid. It is assigned only in RegisterGUID and read as the sender
		/// (source) of RPC messages and as the guid of Room messages. Until RegisterGUID runs it
		/// stays null, and those messages carry a null sender. It is also compared with the RPC
		/// target in RPCRemote to decide whether a call runs locally.
		/// </summary>
		public static string myguid=null;

	    ///初始化连接
	    public static bool Init(string hostIPs, int port, bool forceFlag)
		{
			
	        // With no client yet, create one for this host and port and report whether
	        // connectToServer succeeded. The remaining checks are skipped.
	        if (SocketClient.Self == null)
	        {
	            SocketClient client = SocketClient.GetInstance(hostIPs, port);
	            return client.connectToServer();
				
	        }
	        if (SocketClient.Self.threadAlive && SocketClient.Self.LastIPAddress.Equals(hostIPs)
	                && SocketClient.Self.port == port)
	        {
	            return true; 
			}
	        // The existing client is for a different endpoint, or its thread is no longer alive.
	        // It is replaced only when forceFlag is set: Close shuts the old one first, then a new
	        // instance is obtained for the new host and port and connected. Without forceFlag the
	        // call leaves the old client alone and returns false.
	        if (forceFlag)
	        {
	            Close();
	            SocketClient client = SocketClient.GetInstance(hostIPs, port);
	            return client.connectToServer();
	        }
	        return false;  
	    }
	    ///关闭连接
	    public static void Close()
	    {
	        // Close does nothing when no client has been created, so it can be called before Init
	        // or called twice.
	        SocketClient socketCtr = SocketClient.Self;
	        if (socketCtr != null)
	        {
	            socketCtr.EndTraslate(); 
	        }
	    }
		/// <summary>
		/// sid登录网络
		/// </summary>
	    public static void LoginSIDGame(string guid,string ostype)
		{
			// Sends the SID login. The OS type travels in the weaponid field. Unlike RegisterGUID,
			// this does not store the guid in myguid.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.guid =guid;
			msg.weaponid = ostype;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			// Every request in this class passes an empty extra header, so in practice a packet is
			// just the createHeader prefix followed by the serialized message.
			byte[] head = new byte[0];
			sendPackage(72,25,head,content);
		}
		
		

		//注册GUID
		public static void RegisterGUID(string guid,string ostype)
		{
			// Stores the guid in myguid before sending, so every later RPC and room message uses
			// it as the sender. Calling it again with another guid replaces the sender for all
			// later messages.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			myguid = guid;
			msg.guid = guid;
			msg.weaponid = ostype;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,82,head,content);
		}
	    
		//取得建造信息
		public static void RequestBuildingBase()
		{
			
			// This request has no body at all: both header and content are empty arrays, so only
			// the createHeader prefix is sent.
			byte[] head = new byte[0];
			byte[] content = new byte[0];
			sendPackage(72,66,head,content);
			
		}


		/// <summary>
		/// Sends a building placement: the position goes in x, y and z, the rotation in angle, and
		/// the tree id in treeid. The message is built before serialization, so any field left
		/// unset is serialized as a default RequestMessage field.
		/// </summary>
		public static void PutBuildingInfo(float x,float y,float z,float angle,int treeid)
		{
			  
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.x =x;
			msg.y=y;
			msg.z=z;
			msg.angle=angle;
			msg.treeid=treeid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			sendPackage(72,80,head,content);
		}

	  
     
	   
		

		/// <summary>
		/// Asks for ammo production data for one building, identified only by buildingid, with type
		/// byte 68.
		/// </summary>
		public static void FindProductAmmo(string buildingid){

			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.buildingid=buildingid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 68, head, content);

		}
	   /// <summary>
	   /// Sends a production request for productid together with the long kid. It is built the same
	   /// way as ProductSkill, which uses type byte 71 instead of 70.
	   /// </summary>
	   public static void ProductAmmo(string productid,long kid){

			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.productid=productid;
			msg.kid = kid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 70, head, content);
		}
	    
		/// <summary>
		/// Asks for the skills of one weapon. Only weaponid is set in the message.
		/// </summary>
		public static void FindWeaponSkill(string weaponid){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.weaponid=weaponid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 73, head, content);
	
		}


		/// <summary>
		/// Puts a skill into a weapon slot. The slot position travels in levels, and productid "Y"
		/// marks the action. NOClothingSkill sends the same fields and the same type byte 74 with
		/// "N", so that flag is the only thing that tells the two requests apart.
		/// </summary>
		public static void ClothingSkill(string weaponid,string skillid,int slotPos){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.weaponid=weaponid;
			msg.skillid=skillid;
			msg.levels=slotPos;
			msg.productid="Y";
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 74, head, content);
			
		}


		/// <summary>
		/// The counterpart of ClothingSkill. The fields and type byte 74 are identical, and
		/// productid is "N" instead of "Y".
		/// </summary>
		public static void NOClothingSkill(string weaponid,string skillid,int slotPos){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.weaponid=weaponid;
			msg.skillid=skillid;
			msg.levels=slotPos;
			msg.productid="N";
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 74, head, content);
			
		}



	    /// <summary>
	    /// Same message layout as ProductAmmo (productid and kid), sent with type byte 71.
	    /// </summary>
	    public static void ProductSkill(string productid,long kid){

			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.productid=productid;
			msg.kid = kid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 71, head, content);


		}

		
		/// <summary>
		/// Serializes an empty RequestMessage, so the serialized body may be empty or very short.
		/// The type byte 72 alone identifies the request.
		/// </summary>
		public static void UserSkill(){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 72, head, content);
			
		}
		

		/// <summary>
		/// Same shape as FindProductAmmo (buildingid only), with type byte 69 instead of 68.
		/// </summary>
		public static void FindProductSkill(string buildingid){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.buildingid=buildingid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 69, head, content);
		}




 	    /// <summary>
 	    /// Like PutBuildingInfo, but the existing building is identified by the long kid instead of
 	    /// a treeid, and the type byte is 77.
 	    /// </summary>
 	    public static void UpdateBuildingInfo(float x,float y,float z,float angle,long kid){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.x=x;
			msg.y=y;
			msg.z=z;
			msg.angle=angle;
			msg.kid=kid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 77, head, content);

		}

        /// <summary>
        /// Empty RequestMessage with type byte 65 on channel 72. RequestBuildingBase uses raw empty
        /// content instead of a serialized empty message.
        /// </summary>
        public static void RequestBuildingAll(){

			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 65, head, content);

		} 

	

		/// <summary>
		/// The target level travels in the levels field next to the building id.
		/// </summary>
		public static void FindBuildingInfobyNextLevel(string buildingid,int nextlevel){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.buildingid=buildingid;
			msg.levels=nextlevel;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 78, head, content);
		}

	    
		/// <summary>
		/// Sends kid and treeid only, with type byte 87.
		/// </summary>
		public static void UpdateNextLevel(long kid,int treeid){

			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.kid=kid;
			msg.treeid=treeid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 87, head, content);

		}
		/// <summary>
		/// Returns before building anything when the target list is null or empty, so nothing is
		/// sent. Example: SendMessage(new string[0], "hi") sends nothing.
		/// </summary>
		public static void SendMessage(string[] otherguid,string msg)
		{
			if(otherguid==null||otherguid.Length==0){
				return;
			}
			// The text travels in owner and the type is "M". Each target guid is added to targets
			// in array order; duplicates are kept as given. The message and field values match
			// SendMsgToAllUser, and only the type byte differs (84 here, 65 there).
			ElnoRa.RPCMessage message = new ElnoRa.RPCMessage();
			message.source =myguid;
			for(int i = 0;i<otherguid.Length;i++)
			{
				message.targets.Add(otherguid[i]);
			}
			message.owner = msg;
			message.type = "M";
			byte[] content = null;
			
			
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(65, 84, header, content);
		}


	    //广播消息
		public static void TransmitMsgToUser(string[] otherguid,string type,int  fromid ,int toid){
					
			// Same empty-target guard as SendMessage: a null or empty array means no packet.
			if(otherguid==null||otherguid.Length==0){
				   return;
			}
			ElnoRa.RPCMessage message = new ElnoRa.RPCMessage();
			message.source =myguid;
			// The send time is stamped as UTC ticks (100-nanosecond units) in ping, so the send
			// time travels with the message.
			message.ping=DateTime.UtcNow.Ticks;
			// Utility.pre is read and then incremented, so each message takes the current counter
			// value and the shared counter moves on by one. Example: with pre at 7 this message
			// gets 7 and pre becomes 8. The same counter is advanced by both
			// TransmitMoreUserWithRPC overloads.
			message.targetLen = Utility.pre++;
			for(int i = 0;i<otherguid.Length;i++)
			{
				message.targets.Add(otherguid[i]);
			}
			message.type = type;
			message.fromid =fromid;
			message.toid = toid;
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer ();
				serializer.Serialize (stream, message);
				content = stream.ToArray ();
			}
			byte[] header = new byte[0];
			sendPackage (65, 84, header, content);
		}

		//广播RPC其它用户
		public static void TransmitMoreUserWithRPC(int id,string  owner_guid,string funcname,int rpcmode,string msgtype,byte[] param){
			// With a null owner_guid the message is owned by the local player (myguid); otherwise
			// the given owner is kept.
			string tmp_owner = null;
			if (owner_guid == null) {
				tmp_owner = myguid;
			} else {
				tmp_owner = owner_guid;
			}
			
			// No targets are added here, unlike the overload that takes otherguid, so the targets
			// list is left as a new RPCMessage has it. The RPCRemote overload that takes an
			// rpcmode calls this form for the Others and All modes and for clients.
			ElnoRa.RPCMessage message = new ElnoRa.RPCMessage();
			message.source =myguid;
			message.targetLen = Utility.pre++;
			message.ping=DateTime.UtcNow.Ticks;
			message.funcname =  funcname;
			message.rpcmode = rpcmode;
			message.type = msgtype;
			message.owner=tmp_owner;
			// A null param leaves message.param at the value RPCMessage gives it, instead of
			// assigning null.
			if (param != null) {
				message.param=param;
			}
			message.id =id;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream,message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(65,84,header,content);
			
		}

		//广播RPC其它用户
		public static void TransmitMoreUserWithRPC(int id,string  owner_guid,string funcname,int rpcmode,string msgtype,string[] otherguid,byte[] param){
			// Unlike the overload without a target list, this one sends nothing when the target
			// list is null or empty.
			if(otherguid==null||otherguid.Length==0){
				return;
			}
			string tmp_owner = null;
			if (owner_guid == null) {
				tmp_owner = myguid;
			} else {
				tmp_owner = owner_guid;
			}
			
			// Apart from the target list, the fields are filled exactly as in the other overload:
			// source, the Utility.pre sequence number, the ping ticks, the function name, the
			// mode, the type, the owner and the optional param.
			ElnoRa.RPCMessage message = new ElnoRa.RPCMessage();
			message.source =myguid;
			message.targetLen = Utility.pre++;
			message.ping=DateTime.UtcNow.Ticks;
			for(int i = 0;i<otherguid.Length;i++)
			{
				message.targets.Add(otherguid[i]);
			}
			message.funcname =  funcname;
			message.rpcmode = rpcmode;
			message.type = msgtype;
			message.owner=tmp_owner;
			if (param != null) {
				message.param=param;
			}
			message.id =id;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream,message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(65,84,header,content);
			
		}

		public static void SendMsgToOnlineUsers(string msg)
		{
			// The text is carried in the buildingid field of a RequestMessage on channel 72 with
			// type byte 119. No target list is sent, unlike the channel 65 messaging methods.
			ElnoRa.RequestMessage message = new ElnoRa.RequestMessage();
			
			message.buildingid = msg;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,119, header, content);
		}


	

		public static void SendMsgToAllUser(string[] otherguid,string text)
		{
			// Same guard and same message as SendMessage, but the type byte is 65 instead of 84.
			if(otherguid==null||otherguid.Length==0){
				return;
			}
			ElnoRa.RPCMessage message = new ElnoRa.RPCMessage();
			message.source =myguid;
			message.owner = text;
			for(int i = 0;i<otherguid.Length;i++)
			{
				message.targets.Add(otherguid[i]);
			}
			message.type = "M";
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(65,65, header, content);
		}
	    
		
		/// <summary>
		/// Sends an RPC to one target guid. Nothing happens unless Network.peerType is Server or
		/// Client. When the target is the local player's own guid (string value equality with
		/// myguid), the call is executed locally through NetworkView.FindAndExecute and nothing is
		/// sent.
		/// </summary>
		public static void RPCRemote(NetworkViewID requestId, string funcname,string target ,params object[] objs)
		{
			if (Network.peerType == NetworkPeerType.Server || Network.peerType == NetworkPeerType.Client) {
				
				if(myguid!=target){
					// Remote targets get RPCMode.Single with a one-element target list and message
					// type "I". The view id and owner come from requestId, and the arguments are
					// packed by Utility.Write. If objs is null the content stays null, and the
					// null param is not assigned in TransmitMoreUserWithRPC.
					int _rpcmode=RPCMode.Single;
					string[] mytarget = new string[]{target};
					byte[] content = null;
					if (objs != null) {
						content = Utility.Write (objs);
					}
					TransmitMoreUserWithRPC(requestId.id,requestId.owner_guid, funcname,_rpcmode,"I",mytarget,content);
					
				}else{
					NetworkView.FindAndExecute(requestId,funcname,objs);
				}
				
				
			}
		}

		//RPC调用
		public static void RPCRemote(NetworkViewID requestId,string funcname, int rpcmode,params object[] objs){

			// As Server: mode Server runs only locally. Others sends only when connections exist
			// and never runs locally. All sends when connections exist and always runs locally.
			// Any other mode does nothing.
			if(Network.peerType==NetworkPeerType.Server)
			{

				if(rpcmode==RPCMode.Server)
				{
					NetworkView.FindAndExecute(requestId,funcname,objs);
				}
				else
					if(rpcmode==RPCMode.Others)
				{
					// With no connections the Others call is dropped entirely; Utility.Write is
					// not even called in that case.
					if(Network.connections.Length>0)
					{
						
						byte[] content = null;
						if(objs!=null)
						{
							content = Utility.Write(objs);
						}
						TransmitMoreUserWithRPC(requestId.id,requestId.owner_guid, funcname,rpcmode,"I",content);
						
					}

				}
				else if(rpcmode==RPCMode.All)
				{
					// For All the arguments are serialized before the connection check, then the
					// packet goes out only if connections exist. The local execution still happens
					// with zero connections, so the caller's own view always runs the call.
					byte[] content = null;
					if(objs!=null)
					{
						content = Utility.Write(objs);
					}
					if(Network.connections.Length>0)
					{
						TransmitMoreUserWithRPC(requestId.id,requestId.owner_guid, funcname,rpcmode,"I",content);
					}
					NetworkView.FindAndExecute(requestId,funcname,objs);
				}

			}else if(Network.peerType==NetworkPeerType.Client){

				// As Client, any mode is sent on whenever connections exist, including Server and
				// Others, with the given rpcmode put in the message. Only mode All also runs
				// locally. Example: a client calling with RPCMode.Server and one connection sends
				// one packet and executes nothing itself.
				byte[] content = null;
				if(objs!=null)
				{
					content = Utility.Write(objs);
				}
				if(Network.connections.Length>0)
				{
					TransmitMoreUserWithRPC(requestId.id,requestId.owner_guid, funcname,rpcmode,"I",content);
				}
				if (rpcmode==RPCMode.All) {
					NetworkView.FindAndExecute (requestId, funcname, objs);
				}
			
			}



		}




		//创建用户信息
		public static void CreateUserInfo(string username,string pwd)
		{
			// The password is passed through MD5.GetMd5Str, and only its result is put in pwd; the
			// raw password string is never assigned to the message.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.user = username;
			msg.pwd = MD5.GetMd5Str(pwd);
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,85,head,content);
		}



		//创建用户信息
		public static void CreateUserInfoForPaid(string username,string pwd)
		{
			// Same request and type byte 85 as CreateUserInfo. The only difference is treeid,
			// which is set to 11.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.user = username;
			msg.treeid =11;
			msg.pwd = MD5.GetMd5Str(pwd);
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,85,head,content);
		}

		/// <summary>
		/// Empty RequestMessage with type byte 67.
		/// </summary>
		public static void SelectUserAmmoList(){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 67, head, content);


		}

		/// <summary>
		/// Empty RequestMessage with type byte 75.
		/// </summary>
		public static void SelectUserAttack(){
			
			byte[] head = new byte[0];
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream()) {
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize (stream, msg);
				content = stream.ToArray ();
			}
			sendPackage (72, 75, head, content);
			
			
		}

		public static void UpgradeUserForResult(int status,string tasktypeid,int oreprice,int experience,ElnoRa.BatchInfo[] batchInfo,bool blWin,bool blDouble)
		{
			
			// Several values travel in reused fields: treeid carries the ore reward, levels the
			// experience, status the status and ammocode the task type id.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.treeid=oreprice;//神矿
			msg.levels=experience;//经验
			msg.status=status;
			msg.ammocode = tasktypeid;
			
			// The two flags map to kid as win without double 1, loss without double 0, win with
			// double 3, loss with double 2, that is kid = (blDouble ? 2 : 0) + (blWin ? 1 : 0).
			// Example: blWin=false, blDouble=true gives 2. The four branches cover every
			// combination, so kid is always set.
			if(blWin&&!blDouble){

				msg.kid=1;//成功
				

			} 
			else if(!blWin&&!blDouble)
			{
			
			  msg.kid=0;//失败
			
			}
			else if(blWin&&blDouble)
			{
				
				msg.kid=3;//双倍 成功
				
				
			} 
			else if(!blWin&&blDouble)
			{
				
				msg.kid=2;//双倍 失败
				

			}

			// batchInfo must not be null. An empty array adds no entries, and the entries are
			// appended in array order.
			for (int i=0;i<batchInfo.Length;i++)
			{
				msg.batchinfo.Add(batchInfo[i]);
			}
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,79,head,content);
		}

		public static void ModifySystemForConfig(int ainums,int waiting)
		{
			// The two config values travel as treeid (ainums) and levels (waiting), with type byte
			// 81.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.treeid = ainums;
			msg.levels =waiting;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,81,head,content);
		}

        public static void ProductOreOrPower(long kid,string buildingid)
		{
			// The building is identified by both kid and buildingid, with type byte 83.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.kid = kid;
			msg.buildingid = buildingid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,83,head,content);
		}

		public static void ResetDatabase()
		{
			// Empty RequestMessage with type byte 86; the type byte alone selects the request.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}

			byte[] head = new byte[0];
			sendPackage(72,86,head,content);
		}

		public static void BuySomethingByOre(int pricenum,string ammocode)
		{
			
			// The price goes in treeid and the item code in buildingid. AddAmmo uses the same two
			// fields with type byte 106 instead of 90.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.treeid = pricenum;
			msg.buildingid =ammocode;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,90,head,content);
		}



		//买神矿
		public static void BuyOre(float price,int pricetype,int ore){
			
			// The price travels as a float in angle, the price type in levels and the ore amount
			// in treeid. BuyDiamonds and BuyCoins use the same layout with other type bytes.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.angle=price;
			msg.levels=pricetype;
			msg.treeid=ore;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,89,head,content);
		}





		//买双倍奖励
		public static void BuyDouble(int buynum){
			
			// BuyDouble and AddDouble send the same type byte 100 with the count in levels. Only
			// treeid differs, 1 here and 71 in AddDouble, so that value is what separates the two
			// requests.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.levels=buynum;
			msg.treeid=1;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,100,head,content);
		}
		//补送双倍奖励
		public static void AddDouble(int buynum){
			
			// Same as BuyDouble except that treeid is 71.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.levels=buynum;
			msg.treeid=71;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,100,head,content);
		}

		//买能量
		public static void BuyPowerByOre(int ore){
			
			// The ore amount is carried in treeid, with type byte 97.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.treeid =ore;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,97,head,content);
		}

		public static void FindRankInfo(){
			
			// Empty RequestMessage with type byte 98.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,98,head,content);
		}

		public static void ReadSystemMessage(){
			// Empty RequestMessage with type byte 99.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,99,head,content);
		}
		//修改头像
		public static void ModifyImage(string imagename){
			// The image name travels in weaponid, with type byte 101.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.weaponid = imagename;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,101,head,content);

		}

		//修改新兵状态
		public static void ModifyNewUserStatus(int newstatus){
			// The new status is carried in levels, with type byte 102.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.levels = newstatus;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,102,head,content);
			
		}
		
		//抽抽乐
		public static void UserLottery(int iFreeFlag)
		{
			// The flag is passed through unchanged in levels; no range check is made here.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.levels = iFreeFlag;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,103,head,content);
			
			
		}
		//增加神矿和金币
		public static void AddOreOrCoins(int ore,int coins){
			// Ore travels in treeid and coins in levels, with type byte 104.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.treeid = ore;
			msg.levels = coins;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,104,head,content);
			
			
		}
		//增加数量
		public static void AddAmmo(int ammonum,string ammocode){
			
			// The count goes in treeid and the code in buildingid, with type byte 106.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.treeid =ammonum;
			msg.buildingid= ammocode;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,106,head,content);
		}
		
		
		public static void CheckReceipt(string receipt,float price,int pricetype,int coins){
			// kid is set explicitly to 0. The receipt string goes in weaponid, the price in angle,
			// the price type in levels and the coin amount in treeid, with type byte 118.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.kid=0;
			msg.weaponid=receipt;
			msg.angle=price;
			msg.levels=pricetype;
			msg.treeid=coins;

			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,118,head,content);
			
		}



		public static void RequestFriend(string requestid,string requestmsg){
			// Logs a fixed marker before sending. The target id goes in buildingid and the request
			// text in ammocode.
			Debug.Log("RequestFriend");
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.buildingid = requestid;
			msg.ammocode = requestmsg;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,121,head,content);
		}


		public static void FindRequestFriend(){
			
			
			// Empty RequestMessage with type byte 1.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
		
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,1,head,content);
		}

		//user信息
		public static void FindUserInfo(string username){
			
			// The user name is carried in buildingid, with type byte 120.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.buildingid = username;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,120,head,content);
		}




		public static void DealRequestFriendForNO(string fromid){

			// Answers a friend request with ammocode "N". DealRequestFriendForYES sends the same
			// type byte 122 with "Y", so that letter alone separates refusal from acceptance.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.buildingid = fromid;
			msg.ammocode = "N";
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,122,head,content);
		}




		public static void DealRequestFriendForYES(string fromid){
			
			// Same as DealRequestFriendForNO except that ammocode is "Y".
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.buildingid = fromid;
			msg.ammocode = "Y";
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(72,122,head,content);
		}

		//消息

		public static void SendMessageToUser(string targetguid,string msg){
			
			// Unlike SendMessage, which goes on channel 65 with a target list, this sends one
			// target guid in buildingid and the text in experienceid on channel 72.
			ElnoRa.RequestMessage message = new ElnoRa.RequestMessage();
			
			message.buildingid = targetguid;
			message.experienceid =msg;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,2, header, content);
		}

		public static void FindUnreadMessage(){
			
			// Empty RequestMessage with type byte 3.
			ElnoRa.RequestMessage message = new ElnoRa.RequestMessage();
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,3, header, content);
		}

		public static void SubscribeMaster(){
			
			// SubscribeMaster and UnSubscribeMaster both send an empty RequestMessage and differ
			// only in type byte, 4 and 5.
			ElnoRa.RequestMessage message = new ElnoRa.RequestMessage();
		
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,4, header, content);
		}

		public static void UnSubscribeMaster(){
			
			// Empty RequestMessage with type byte 5.
			ElnoRa.RequestMessage message = new ElnoRa.RequestMessage();
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,5, header, content);
		}
		//移除好友
		public static void RemoveFriends(string removeid){

			// The friend to remove is given in buildingid, with type byte 6.
			ElnoRa.RequestMessage message = new ElnoRa.RequestMessage();
			message.buildingid = removeid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, message);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,6, header, content);
		}
		


		//购买栏位
		public static void BuySlot(string weaponid,int slot_pos){
			// The slot position goes in levels and the weapon in weaponid, with type byte 7.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.levels = slot_pos;
			msg.weaponid = weaponid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,7, header, content);
		}
		//领取任务
		public static void ReceiveTask(string tasktypeid){
			
			
			// The task type id travels in weaponid. QuitTask uses the same field with type byte 27
			// instead of 8.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
		
			msg.weaponid = tasktypeid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,8, header, content);
		}

		//建立军团
		public static void CreateCorp(string name){
			
			// The name is carried in the user field, with type byte 9.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.user = name;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,9, header, content);
		}
		//微拨能力
		public static void PublicHire(int legionid,string hiretype,int hirenums,int levels,int paycoins){
			
			// Five values are packed into reused fields: status is legionid, buildingid the hire
			// type, treeid the count, levels the levels and record the coin payment.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.status = legionid;
			msg.buildingid = hiretype;
			msg.treeid = hirenums;
			msg.levels = levels;
			msg.record = paycoins;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,10, header, content);
		}
		
		//所有服务的list
		public static void PublicHireList(){
			
			// Empty RequestMessage with type byte 11.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,11, header, content);
		}

		//在线用户list
		public static void CorpsLoginLsit(){

			// Empty RequestMessage with type byte 12.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,12, header, content);
		}

		
		//使用微拨能力
		public static void RequestHire(int hid,int legionid){
		
			// The hire id travels in treeid and the legion id in levels, with type byte 13.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.treeid = hid;
			msg.levels = legionid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,13, header, content);
		}
		//处理微拨
		public static void DealRequestHire(int hid,string userguid){
			
			// The hire id goes in treeid and the user guid in guid, with type byte 14.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.treeid = hid;
			msg.guid = userguid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,14, header, content);
		}
		//处理用户或军团的微拨请求false
		public static void DeleteRequestHire(int hid){
			
			// Only the hire id is sent, in treeid, with type byte 15.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.treeid = hid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,15, header, content);
		}
		
		//支付验证
		public static void CheckPay(int price,int pricetype){
			
			// Both CheckPay overloads use type byte 16. This one leaves buildingid and pwd unset,
			// and the other fills them with the data and receipt strings.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.levels = pricetype;
			msg.treeid = price;
		
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,16, header, content);
		}


		public static void CheckPay(int price,int pricetype,string data,string _receipt){
			
			// Same as the two-argument CheckPay, plus data in buildingid and the receipt in pwd.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.levels = pricetype;
			msg.treeid = price;
			msg.buildingid = data;
			msg.pwd = _receipt;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,16, header, content);
		}
		//购买钻石
		public static void BuyDiamonds(int pricetype,float price,int diamonds){
			// Same field layout as BuyOre and BuyCoins (price in angle, type in levels, amount in
			// treeid), with type byte 17.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.levels = pricetype;
			msg.angle = price;
			msg.treeid = diamonds;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,17, header, content);
		}




		public static void BuyVip(string requestlevel){
			// The requested level is sent as a string in weaponid, with type byte 18.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.weaponid  = requestlevel;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,18, header, content);


		}

		public static void UpdateLevels(int status)
		{
			// The status goes in levels, with type byte 19.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.levels = status;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,19, header, content);
		}
		
		
		
		public static void OfflineRecord(int record)
		{
			// The record value goes in levels, with type byte 20.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.levels = record;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,20, header, content);
		}

	    //赠送金币
		public static void GiftCoins(string gifted_guid,int nums)
		{
			// The receiver's guid goes in guid and the coin count in levels, with type byte 21.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.guid =gifted_guid;
			msg.levels = nums;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,21, header, content);
		}
		
		
		public static void StartVipGame()
		{
			// Empty RequestMessage with type byte 22.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,22, header, content);
		}
		
		//使用vip预置礼包
		public static void ReceiveVipStatus(string flag)
		{
			// The flag string goes in weaponid, with type byte 23.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.weaponid = flag;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,23, header, content);
		}
		
		//使用礼包码
		public static void ReceiveGift(string packageid)
		{
			// The package id goes in weaponid, with type byte 24.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.weaponid = packageid;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,24, header, content);
		}
		
		//使用兑换码
		public static void ExchangeCode(string exchangecode)
		{
			// The code goes in weaponid, with type byte 26.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.weaponid =exchangecode;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,26, header, content);
		}
		public static void QuitTask(string tasktypeid)
		{
			
			
			// Same layout as ReceiveTask, with type byte 27.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.weaponid = tasktypeid;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,27, header, content);
		}

		//消费金币
		public static void ReduceCoins(int coinnums)
		{
			// The coin count goes in levels, with type byte 28.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.levels = coinnums;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,28, header, content);
		}


		// flag 0 免费加速1 钻石加速
		//免费加速
		public static void SpeedUpFree(long kid)
		{
			// The free path passes flag 0, and the coin argument is ignored in that case.
			SpeedUp (kid,0,0);
		}

		//消费钻石

		public static void SpeedUpPaid(long kid,int coins)
		{
			// The paid path passes flag 1 together with the coin amount.
			SpeedUp (kid,1,coins);
		}

		private static void SpeedUp(long kid,int iflag,int coins)
		{
			// kid identifies the target and levels carries the flag. treeid is only set for a
			// non-zero flag, so a free request leaves it unset. Example: SpeedUpPaid(42, 5) sends
			// kid 42, levels 1, treeid 5, while SpeedUpFree(42) sends kid 42, levels 0 and no
			// treeid assignment.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.kid = kid;
			msg.levels = iflag;
			if(iflag!=0)
			{
			msg.treeid = coins;
			}
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,107, header, content);
		}


		///买钻石
		//方法1
		//出入参完全一致 链接不一样 目的是做规则限制
		//用户RMB购买钻石
		public static	void  BuyCoins(float price,int pricetype,int coins)
		{
			// Same fields as BuyOre and BuyDiamonds, with type byte 108.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.angle = price;
			
			msg.levels = pricetype;
			
			msg.treeid = coins;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,108, header, content);
		}

		///买神矿
		//方法2
		//出入参完全一致 链接不一样 目的是做规则限制
		//用户钻石兑换神矿
		public static void  BuyOreByCoins(int coins)
		{
			// The coin amount goes in treeid, with type byte 110.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			
			msg.treeid = coins;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,110, header, content);
		}

		///买试用
		//方法3
		//出入参完全一致 链接不一样 目的是做规则限制
		//用户钻石购买指定的武器（30分钟试用）
		public static void  BuyUnitByCoins(int coins,string weaponid)
		{
			// BuyUnitByCoins and BuyUnitInTimeByCoins share type byte 111. This one leaves
			// productid and levels unset, and the timed form adds productid "T" and the validity
			// in levels.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			
			msg.treeid = coins;
			msg.weaponid = weaponid;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,111, header, content);
		}


		///限时购买
		//方法3
		//出入参完全一致 链接不一样 目的是做规则限制
		//用户钻石限时购买指定的武器
		public static void  BuyUnitInTimeByCoins(int coins,string weaponid,int validdate)
		{
			// productid "T" and levels (validdate) are what separate this from BuyUnitByCoins on
			// the same type byte.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			
			msg.treeid = coins;
			msg.weaponid = weaponid;
			msg.productid ="T";
			msg.levels =validdate;
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,111, header, content);
		}



		///买无限交火
		//方法4
		//出入参完全一致 链接不一样 目的是做规则限制
		//用户钻石购买专属无限交火
		public static void  BuyUnlimitsByCoins(int coins,int nums)
		{
			// Shares type byte 113 with BuyRenameByCoins. weaponid "U" here versus "R" there is
			// the only field that tells the two purchases apart, since both put coins in treeid
			// and a count in levels.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			
			msg.treeid = coins;
			msg.levels = nums;
			msg.weaponid = "U";
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,113, header, content);
		}




		//取得已经验证过的
		public static void GetSingle()
		{
			
			// Empty RequestMessage with type byte 115.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,115, header, content);
		}

		//检查免费扫荡次数
		public static void CheckSingleByFree()
		{
			
			// CheckSingleByFree and CheckSingleByPaid use the same type byte 114 and differ only
			// in treeid, 0 and 1.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.treeid =0;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,114, header, content);
		}
//检查收费扫荡次数()
		public static void CheckSingleByPaid()
		{
			
			// Same as CheckSingleByFree except that treeid is 1.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.treeid =1;
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,114, header, content);
		}



		//用户钻石购买新昵称
		public static void BuyRenameByCoins(int coins,int nums)
		{
			// Same layout as BuyUnlimitsByCoins, with weaponid "R".
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			
			msg.treeid = coins;
			msg.levels = nums;
			msg.weaponid = "R";
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] header = new byte[0];
			sendPackage(72,113, header, content);
		}



		//用户登录
		public static void LoginbyUserInfo(string username,string pwd,string os_type)
		{
			// The password goes through MD5.GetMd5Str like CreateUserInfo, and the OS type travels
			// in weaponid.
			ElnoRa.RequestMessage msg = new ElnoRa.RequestMessage();
			msg.user = username;
			msg.weaponid=os_type;
			msg.pwd = MD5.GetMd5Str(pwd);
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			// Logs only the serialized length; the message contents are not logged.
			Debug.Log(content.Length);
			sendPackage(72,76,head,content);
		}



		///房间逻辑
		//注册Host
		public static void RegisterHost()
		{
			// Room messages carry myguid as the room guid, so RegisterGUID must have run or the
			// room is registered with a null guid.
			ElnoRa.Room room = new ElnoRa.Room();
			room.guid=myguid;
			
			byte[] head = new byte[0];
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, room);
				content = stream.ToArray();
			}
			Debug.Log("send data length:"+content.Length);
			// Logs the serialized length, then sends on channel 65 with type byte 81.
			sendPackage(65,81,head,content);
		}

		//更新Host状态
		   public static void UpdateHostInfo(int connectedPlayers,bool iWaiting)
			{
			// connectedPlayers is taken from the caller and not derived from Network.connections.
			// The list of connections is copied into otherguid separately, so the two values can
			// disagree.
			ElnoRa.Room room = new ElnoRa.Room();
			room.guid=myguid;
			room.connected=connectedPlayers;
			room.waiting=iWaiting;
			// Adds each current connection in order to otherguid. With no connections the list is
			// sent unchanged.
			for(int i=0;i<Network.connections.Length;i++)
			{
				room.otherguid.Add(Network.connections[i]);
			}
			byte[] head = new byte[0];
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, room);
				content = stream.ToArray();
			}
			sendPackage(65,75,head,content);
		}

		//请求Host列表
		     public static void RequestHostList()
			       {
			// Only the guid is set, with type byte 70.
			ElnoRa.Room room = new ElnoRa.Room();
			room.guid=myguid;
			
			byte[] head = new byte[0];
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, room);
				content = stream.ToArray();
			}
			
			sendPackage(65,70,head,content);
		}
		//Select one server
		public static void RequestOneServer()
		{
			// roomname is set to string.Empty rather than left unset before sending, with type
			// byte 77.
			ElnoRa.Room room = new ElnoRa.Room();
			room.guid=myguid;
			room.roomname=string.Empty;
			byte[] head = new byte[0];
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, room);
				content = stream.ToArray();
			}
			
			sendPackage(65,77,head,content);
		}
		//取消当前的Host
		public static void UnregisterHost()
		{
			// Same body as RegisterHost (guid only), with type byte 85.
			ElnoRa.Room room = new ElnoRa.Room();
			room.guid=myguid;
			
			byte[] head = new byte[0];
			byte[] content = null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, room);
				content = stream.ToArray();
			}
			sendPackage(65,85,head,content);
		}
		//Ping 操作
		public static void PingPackage(int pkg_number)
		{
			// The caller's sequence number goes in id and the current UTC ticks in ping, so every
			// ping carries its own send time.
			ElnoRa.RPCMessage msg = new ElnoRa.RPCMessage();
			msg.id=pkg_number;
			msg.ping=DateTime.UtcNow.Ticks;
			byte[] content =null;
			using (var stream = new MemoryStream())
			{
				var serializer = Utility.getRPCSerializer();
				serializer.Serialize(stream, msg);
				content = stream.ToArray();
			}
			byte[] head = new byte[0];
			sendPackage(65,80,head,content);
		}




		/// <summary>
		/// Lays out one packet as [createHeader prefix][header][content]. The prefix is built from
		/// the channel, the type and both lengths. header and content must not be null, because
		/// their Length is read first. Example: with an empty header and 30 content bytes, the
		/// array is the prefix length plus 30, and content starts right after the prefix.
		/// </summary>
		private static void sendPackage(byte channel,byte type,byte[] header, byte[] content)
		{
			byte[] pkg_head = DataTransfer.createHeader (channel, type, header.Length,content.Length);
			byte[] sendPkg = new byte[pkg_head.Length + header.Length + content.Length];
			pkg_head.CopyTo (sendPkg, 0);
			header.CopyTo (sendPkg, pkg_head.Length);
			content.CopyTo (sendPkg, pkg_head.Length + header.Length);
			// The finished buffer is handed to the instance returned by the parameterless
			// SocketClient.GetInstance(); this method does not check the connection first.
			SocketClient.GetInstance ().Send (sendPkg);
		}


	}
}
