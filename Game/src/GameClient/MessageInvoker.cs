/*
 * Routes server replies to the game: every handler is static and takes one parsed reply, a
 * DBResponseMessage, a ResponseMessage, an RPCMessage, raw heartbeat bytes or a JSON string. Most
 * handlers compare the reply's result string with fixed codes such as "OK", "not" or "exist". They
 * then call into KGameManager's network service, change Network state, or emit a named KMsg1/KMsg2
 * event. Network.peerType is the main shared state, and it is both read and written here. Login
 * replies set it to Logined, a host registration reply sets it to Server, and a registration
 * packet received while Logined sets it to Client. MessageInvoke and TransmitOtherUserInvoke read
 * peerType first and choose their branches from it, so a packet's meaning depends on the state
 * earlier replies left behind. RequestHostServer keeps the room picked by RequestOneServerInvoke.
 */
using System;
using System.Collections.Generic;
using LitJson;
using ElnoRa;
using System.Text;
using UnityEngine;


namespace GameClient
{
	/// <summary>
	///DataBase和外部RPC消息处理
	/// 数据库操作返回信息调用
	/// 接收外部RPC远程消息处理
	/// </summary>
	internal class MessageInvoker
	{
		/// <summary>
		/// Every member of this class is static, so an instance holds no state and this constructor
		/// does nothing.
		/// </summary>
		public MessageInvoker()
		{
		
		}

		// 请求大厅地址
		public static HostData RequestHostServer = null;

		/// <summary>
		/// 注册
		/// </summary>
		public delegate void InvokeDelegate<T>(T data);

		public static event InvokeDelegate<UserInfo> registerInvoke;

		/// <summary>
		/// Called on a network error, with steps in a fixed order. The peer state is marked
		/// Disconnected and the network is reset, then the helper connection is closed. The
		/// disconnect callback fires last, so its listeners already see the reset state.
		/// </summary>
		public static void NetworkErrorInvoke(string info)
		{
			// This is set before resetNetwork so that nothing running during the reset still
			// treats the peer as connected.
			Network.peerType = NetworkPeerType.Disconnected;
			Network.resetNetwork();
			NetworkHelper.Close();
			Network.OnDisconnected_FromNetwork();
		}

		/// <summary>
		/// Sends the given heartbeat bytes back through the socket client unchanged. If no socket
		/// client exists yet, the heartbeat is dropped without error.
		/// </summary>
		public static void HeartbeatInvoke(byte[] byteData)
		{
			if (SocketClient.Self != null)
			{
				SocketClient.Self.SendAsyc(byteData);
			}
		}

		/// <summary>
		/// 注册
		/// </summary>
		/// <param name="userInfo"></param>
		public static void RegisterInvoke(DBResponseMessage response)
		{
			// The result string is logged before it is checked. Equals is called on it directly,
			// so it must not be null here, and the same holds for every DBResponseMessage handler
			// below.
			Debug.Log(response.result);
			// "OK" (new registration) and "exits" take the same path: the peer becomes Logined,
			// then OnLoginSucceed gets the whole response.
			if (response.result.Equals("OK"))
			{
				// The state changes before the service callback runs, so code reached from
				// OnLoginSucceed already sees a logged-in peer.
				Network.peerType = NetworkPeerType.Logined;
				// 注册成功 发送当前用户GUID
				KGameManager.Get().m_networkService.OnLoginSucceed(response);
			}
			else if (response.result.Equals("exits"))
			{
				Network.peerType = NetworkPeerType.Logined;
				// 登陆成功 无用户
				KGameManager.Get().m_networkService.OnLoginSucceed(response);	
			}
			else if (response.result.Equals("VERSION"))
			{
				//版本过低
				KGameManager.Get().m_networkService.OnRequireNewVersion();
			}
			else if (response.result.Equals("FULL"))
			{
				// A "FULL" reply raises the server-busy callback and leaves the peer state
				// unchanged.
				KGameManager.Get().m_networkService.OnServerBusy();
			}
			else
			{
				// Any other code counts as a failed login. The message goes to the console, not
				// the Unity log.
				Console.WriteLine("recv failed: format error");
				KGameManager.Get().m_networkService.OnLoginFailed();
			}
		}

		/// <summary>
		/// 登陆（本地USERID）
		/// </summary>
		/// <param name="userInfo"></param>
		public static void LoginbyUserInfoInvoke(DBResponseMessage response)
		{
			// Handles a login made with a stored user id. Unlike RegisterInvoke, a result of
			// "exits" is not accepted here and falls through to the failure branch.
			Debug.Log("Login invoked");
			if (response.result.Equals("OK"))
			{
				// On success the peer becomes Logined and the guid from response.userinfo is saved
				// in two places: NetworkHelper.myguid for this session and SetLastLoginGUID for
				// later logins.
				Network.peerType = NetworkPeerType.Logined;
				//登陆成功
				string guid = response.userinfo.userid;
				// 保存GUID
				NetworkHelper.myguid = guid;
				// The guid is saved before OnLoginSucceed runs, so code called by the service can
				// already read it.
				KGameManager.Get().m_dbUserInfo.SetLastLoginGUID(guid);

				// The same success callback that RegisterInvoke uses, given the whole response.
				KGameManager.Get().m_networkService.OnLoginSucceed(response);

			}
			else if (response.result.Equals("VERSION"))
			{
				// 版本太低
				KGameManager.Get().m_networkService.OnRequireNewVersion();
			}
			else if (response.result.Equals("FULL"))
			{
				KGameManager.Get().m_networkService.OnServerBusy();
			}
			else
			{
				// The unrecognised result is logged together with the failure message before the
				// service is told about it.
				Debug.Log("login failed!" + response.result);
				// 登陆失败
				KGameManager.Get().m_networkService.OnLoginFailed();
			}
		}

		/// <summary>
		/// 查询所有建筑信息
		/// </summary>
		/// <param name="userInfo"></param>
		public static void RequestBuildingBaseInvoke(DBResponseMessage response)
		{
			// Reports the building base data through one callback with a success flag. Both
			// branches pass response.buildingbase, so on failure the receiver has to rely on the
			// false flag, not on the list contents.
			Debug.Log("RequestBuildingBaseInvoke========");

			if (response.result.Equals("OK"))
			{
				// 查询成功
				KGameManager.Get().m_networkService.OnRequestBuildingBaseInvoke(response.buildingbase, true);
		

			}
			else
			{
				// On failure the code tells apart only "failed" (the database select failed).
				// Every other non-OK code is logged as not logged in.
				string msg = response.result;
				// 数据库选择失败
				if (msg.Equals("failed"))
				{
					Console.WriteLine("select failed");
				}
				else
				{
					// 没有登陆
					Console.WriteLine("no login");
				}

				// 查询失败
				KGameManager.Get().m_networkService.OnRequestBuildingBaseInvoke(response.buildingbase, false);
			}
		}

		/// <summary>
		/// 建造/更新建筑物
		/// </summary>
		/// <param name="userInfo"></param>
		public static void RequestPutBuildingInfoInvoke(DBResponseMessage response)
		{
			// 接收响应
			if (response.result.Equals("OK"))
			{
				int secs = response.setbuildinginfo.seconds;

				// 建造成功
				KGameManager.Get().m_networkService.OnRequestPutBuildingInfoInvoke(response.setbuildinginfo, true);

			}
			else
			{
				// The failure code is logged, and the same setbuildinginfo object goes to the
				// service with a false flag.
				Debug.Log(response.result);
				// 建造失败
				KGameManager.Get().m_networkService.OnRequestPutBuildingInfoInvoke(response.setbuildinginfo, false);
			}
		}

		/// <summary>
		/// Only logs the outcome of a building update. No service callback is made on either path.
		/// </summary>
		public static void UpdateBuildingInfoInvoke(DBResponseMessage response)
		{
			//接受响应
			if (response.result.Equals("OK"))
			{
				//更新数据成功
				Debug.Log("UpdateBuildingInfoInvoke succeed");
			}
			else
			{
				//更新数据失败
				Debug.Log("UpdateBuildingInfoInvoke update error");
			}
		}

		/// <summary>
		/// 查询个人所有建筑物
		/// </summary>
		/// <param name="response"></param>
		public static void RequestBuildingAllInvoke(DBResponseMessage response)
		{
			// 接收响应
			if (response.result.Equals("OK"))
			{
				//更新数据成功
				KGameManager.Get().m_networkService.OnRequestBuildingAllInvoke(response.allbuilding, true);	
			}
			else if (response.result.Equals("selecterror"))
			{
				//更新数据失败
				Debug.Log(string.Format("RequestBuildingAllInvoke update error"));
				// Only "OK" and "selecterror" reach the service. Any other result produces no
				// callback at all.
				KGameManager.Get().m_networkService.OnRequestBuildingAllInvoke(response.allbuilding, false);
			}
			
		}

		/// <summary>
		/// 根据建筑物类型 获取建筑物升级信息
		/// </summary>
		/// <param name="response"></param>
		public static void FindBuildingInfobyNextLevelInvoke(DBResponseMessage response)
		{
			// Three codes are recognised. "OK" reports success. "selecterror" and "nologin" both
			// report failure with the same gradetree payload and differ only in what is logged.
			// Other codes produce no callback.
			if (response.result.Equals("OK"))
			{
				// 管理升级界面升级按钮状态，修改进度条
				KGameManager.Get().m_networkService.OnFindBuildingInfobyNextLevelInvoke(response.gradetree, true);
				
			}
			else if (response.result.Equals("selecterror"))
			{
				Debug.Log("FindBuildingInfobyNextLevelInvoke select error");
				// 管理升级界面升级按钮状态，修改进度条
				KGameManager.Get().m_networkService.OnFindBuildingInfobyNextLevelInvoke(response.gradetree, false);
			}
			else if (response.result.Equals("nologin"))
			{
				Debug.Log("nologin error");
				// 管理升级界面升级按钮状态，修改进度条
				KGameManager.Get().m_networkService.OnFindBuildingInfobyNextLevelInvoke(response.gradetree, false);
			}
		}

		/// <summary>
		/// 升级后更新数据库接受
		/// </summary>
		/// <param name="response">Response.</param>
		public static void UpdateNextLevelInvoke(DBResponseMessage response)
		{
			// Sends only a success flag to the service. The result text is logged when it is not
			// "OK".
			if (response.result.Equals("OK"))
			{    
				KGameManager.Get().m_networkService.UpdateNextLevelInvoke(true);
			}
			else
			{
				Debug.Log(response.result);
				KGameManager.Get().m_networkService.UpdateNextLevelInvoke(false);
			}
		}

		public static void RecieveUpdateTask(DBResponseMessage response)
		{
		}

		/// <summary>
		/// 交换消息回馈
		/// </summary>
		/// <param name="response">Response.</param>
		public static void SendMsgToAllUserInvoke(ResponseMessage message)
		{
			if (message.result != null && message.result.Equals("OK"))
			{
				
			}
		}
		
		/// <summary>
		/// 交换消息回馈
		/// </summary>
		/// <param name="response">Response.</param>
		public static void TransmitOtherUserInvoke(ResponseMessage message)
		{
			// Handles the reply to a relayed message. The server checks faillist against its known
			// players, while a client looks only at faillist's first entry. A null result is
			// treated as a failed send.
			if (message.result != null && message.result.Equals("OK"))
			{
				if(Network.peerType == NetworkPeerType.Server)
				{
					List<string> failList = message.faillist;
					// Assumes message.ping echoes UtcNow ticks taken when the message was sent.
					// Ticks are 100 ns, so dividing by 10000 gives milliseconds: a difference of
					// 1,200,000 ticks gives a ping of 120.
					Network.ping = (DateTime.UtcNow.Ticks - message.ping) / 10000;
					// Each listed guid that is still a known player is removed, and the disconnect
					// event fires for a new NetworkPlayer built from that guid. Guids that are not
					// registered are skipped.
					for(int i = 0; i < failList.Count; i ++)
					{
						string guid_fail = failList[i];
						// 已经创建连接
						if(Network.FindPlayer(guid_fail))
						{
							Network.removePlayer(guid_fail);
							NetworkPlayer disPlayer = new NetworkPlayer(guid_fail);
							Network.OnPlayer_Disconnected(disPlayer);
							
						}
					}
				}
				else if(Network.peerType == NetworkPeerType.Client)
				{
					List<string> failList = message.faillist;
					Network.ping = (DateTime.UtcNow.Ticks - message.ping) / 10000;
					// A client checks only faillist[0]. If that guid is a known player, it is
					// removed and the client treats the connection as lost.
					if(failList.Count > 0)
					{
						string guid_fail = failList[0];
						// 已经创建连接
						if(Network.FindPlayer(guid_fail))
						{
							Network.removePlayer(guid_fail);				
							// 塠灺呯誹耜
							Network.OnDisconnected_FromServer(NetworkDisconnection.LostConnection);
							// The state falls back to Logined only after OnDisconnected_FromServer
							// returns, so that callback still sees the peer as Client.
							Network.peerType = NetworkPeerType.Logined;
						}
					}
				}
		
			}
			else
			{
				// Reached when result is null or not "OK". Nothing else is undone.
				Console.WriteLine("send failed!");
			}
		}

		
		/// <summary>
		/// ping返回包信息
		/// </summary>
		/// <param name="message">Message.</param>
		public delegate void PingPackageDelegate(RPCMessage message);

		public static void PingPackageInvoke(RPCMessage message)
		{
			// Wraps Network.receivePackage in a delegate and calls it right away, which has the
			// same effect as calling receivePackage with the message directly.
			PingPackageDelegate receivePacket = new PingPackageDelegate(Network.receivePackage);
			receivePacket(message);
		}
		
		/// <summary>
		/// 交换信息回调
		/// 客户端接收服务器的RPC信息
		/// 服务接收所有用户RPC信息
		/// </summary>
		/// <param name="message">Message.</param>
		public static void MessageInvoke(RPCMessage message)
		{
			// Dispatches an incoming RPC first on the local peerType (Server, Client or Logined),
			// then on message.type. The types handled are "R" (register), "I" (invoke a
			// NetworkView function), "D" (disconnect) and "M" (passed to Utility.ReceiveMessage).
			// A type that no branch lists for the current state is ignored.
			if(Network.peerType == NetworkPeerType.Server)
			{
				if(message.type != null)
				{
					string rpctype = message.type;

					// 通知注册 1. A -> S
					if (rpctype == "R")
					{
						// When the server gets "R", the source guid becomes a player the first
						// time it is seen. A repeat registration from the same source is only
						// logged, so no second id range is allocated.
						string source = message.source;
						if (!Network.FindPlayer(source))
						{
							Network.addPlayer(source);
							NetworkPlayer newPlayer = new NetworkPlayer(source);

							//分配networkviewid
							int viewID;
							int viewIDEnd;
							// AllocateClientID gives a range of view ids from viewID to viewIDEnd.
							// The range is sent back in an "R" packet, and the client receives it
							// as fromid/toid in the Logined branch further down and passes it to
							// Network.CreateAllocateID.
							Network.AllocateClientID(out viewID, out viewIDEnd);

							// j 注册包给客户端（待注册）修改为新协议方式，避免包黏连
							NetworkHelper.TransmitMsgToUser(new[]{source}, "R", viewID, viewIDEnd);

							// 发送注册成功事件
							Network.OnPlayer_Connected(newPlayer);

						}
						else
						{
							Debug.Log("The player is registered!");
							
						}
					}
					// 其他引擎RPC通讯 4. A S 1. C
					else if (rpctype == "I")
					{
						// For "I" the target view is rebuilt from the message's id and owner. The
						// function is run only if the sender is a registered player. Otherwise the
						// packet is dropped with a console message.
						int rpcmode = message.rpcmode;

						string source = message.source;
						string func = message.funcname;
						int id = message.id;
						string own = message.owner;
						NetworkViewID nviewid = new NetworkViewID(id, own);
						if (Network.FindPlayer(source))
						{

							// OthersBuffered, ServerBuffered, AllBuffered and All all decode the
							// parameters with Utility.Read and run the function the same way. Any
							// other rpcmode value runs nothing.
							if(rpcmode == RPCMode.OthersBuffered)
							{
								object[] paraList = Utility.Read(message.param);
								NetworkView.FindAndExecute(nviewid, func, paraList);
							}
							else if(rpcmode == RPCMode.ServerBuffered)
							{
								object[] paraList = Utility.Read(message.param);
								NetworkView.FindAndExecute(nviewid, func, paraList);
							}
							else if(rpcmode == RPCMode.AllBuffered
							|| 	   rpcmode == RPCMode.All)
							{
								object[] paraList = Utility.Read(message.param);
								NetworkView.FindAndExecute(nviewid, func, paraList);
							}
						}
						else
						{
							Console.WriteLine("The player is not registered!");
						}
					}
					// 坰汜勤耜 4. A S 1. C
					else if (rpctype == "D")
					{
						// A "D" packet removes the source and raises the disconnect event without
						// first checking FindPlayer, so the event fires even for a guid that was
						// never registered.
						string source = message.source;
						Network.removePlayer(source);
						Network.OnPlayer_Disconnected(new NetworkPlayer(source));
					}
					// 坰汜勤耜 4. A S 1. C
					else if (rpctype == "M")
					{
						// Chat-style "M" messages are passed to Utility.ReceiveMessage in every
						// peer state that handles them.
						Utility.ReceiveMessage(message);
					}
				
				}
				else
				{
					string text = Encoding.UTF8.GetString(message.param);
				}
			}
			else if(Network.peerType == NetworkPeerType.Client)
			{
				if(message.type != null)
				{
					// Client branch: packets here come from the server.
					string source = message.source;
					string rpctype = message.type;
					// 其他引擎RPC通讯 6. A <- S 1. J3
					if (rpctype == "I")
					{
						// A client runs "I" calls without checking the sender or the rpcmode,
						// unlike the server branch above.
						string func = message.funcname;
						int id = message.id;
						string own = message.owner;
						NetworkViewID nviewid = new NetworkViewID(id, own);


						object[] paraList = Utility.Read(message.param);
						
						NetworkView.FindAndExecute(nviewid, func, paraList);
					}
					// 滲杅ъ唗毀蛌 6. A <- S 1. J3
					else if (rpctype == "D")
					{
						// A "D" received as a client means the session has ended. The source is
						// removed and the network reset, the peer goes back to Logined, and only
						// after that does OnDisconnected_FromServer fire.
						Network.removePlayer(source);
						Network.resetNetwork();
						Network.peerType = NetworkPeerType.Logined;

						Network.OnDisconnected_FromServer(NetworkDisconnection.Disconnected);
					}
					// 坰汜勤耜 6. A <- S 1. J3
					else if (rpctype == "M")
					{
						Utility.ReceiveMessage(message);
					}
				}
				else
				{
					string text = Encoding.UTF8.GetString(message.param);
				}
			}
			else if(Network.peerType == NetworkPeerType.Logined)
			{
				if(message.type != null)
					
				{
					// Logined branch: the peer is logged in but not yet in a session.
					string rpctype = message.type;
					string source = message.source;
					// 跡宒鷗洸腔RPC*マ*めRデ眼* 3. C <- S
					if (rpctype == "R")
					{
						// Here "R" is the server's answer to this peer's registration. The
						// server's guid is added as a player if it is missing, then the allocated
						// view id range is installed.
						if(!Network.FindPlayer(source))
						{
							Network.addPlayer(source);
						}
					// 賤亙 注册包中包含networkviewid分配
						int fromID = message.fromid;
						int toID = message.toid;
						Network.CreateAllocateID(fromID, toID);
						// peerType becomes Client before OnConnected_ToServer fires, so the
						// connect callback already sees the new state.
						Network.peerType = NetworkPeerType.Client;
						Network.OnConnected_ToServer();
					}
					// 坰汜勤耜 6. A <- S 1. J3
					else if (rpctype == "M")
					{
						Utility.ReceiveMessage(message);
					}
					else if(rpctype == "D")
					{
						// A "D" while only Logined means there was no server to join, which is
						// reported through its own callback.
						Network.OnDisconnected_FromNoServer();
					}
				}
				else
				{
					string text = Encoding.UTF8.GetString(message.param);
				}
			}
		}

		/// <summary>
		/// 收到计时器消息后处理
		/// </summary>
		/// <param name="response">Response.</param>
		public static void RecieveTimerTask(DBResponseMessage response)
		{
			// Handles pushed timer and event tasks. The task kind is carried in
			// buildingbase[0].productivity, so any "OK" reply must have at least one buildingbase
			// entry, even in branches that read their data from allbuilding or taskinfo.
			if (response.result.Equals("OK"))
			{    
				int taskid = response.buildingbase[0].productivity;

				// Any taskid below 10 goes to ReceiveMessageInvoke with the whole response. Higher
				// values are compared one by one with ETaskCategory members, and a value that
				// matches none of them is ignored.
				if(taskid < 10) // 计时器任务
				{
					//timer task end
					KGameManager.Get().m_networkService.ReceiveMessageInvoke(response);
				}
				else if(taskid == (int)ETaskCategory.eWorldChat)
				{
					//广播发送
					string buildingname = response.buildingbase[0].buildingname;
					// Fields of the first building record are reused for world chat. The call gets
					// the name, then buildingmemo as the message text, then buildingid, then
					// modelname, which is not the order the locals are declared in.
					string buildingid = response.buildingbase[0].buildingid;
					string buildingmsg = response.buildingbase[0].buildingmemo;
					string modelname = response.buildingbase[0].modelname;


					KGameManager.Get().m_networkService.ReceiveWorldChat(
						buildingname,
						buildingmsg,
						buildingid,
						modelname
					);
				}
				else if( taskid == (int)ETaskCategory.eFriendRequest) // 成为好友之前
				{
					// For a friend request, response.bakstr is the message and the record's id is
					// passed last, after the model name.
					string msg = response.bakstr;
					string buildingname = response.buildingbase[0].buildingname;
					string buildingid = response.buildingbase[0].buildingid;
					string buildingmsg = response.buildingbase[0].buildingmemo;
					string modelname = response.buildingbase[0].modelname;

					// 回馈请求好友反馈
					KGameManager.Get().m_networkService.OnlineRequestFriend(
						msg, 
						buildingname,
						buildingmsg,
						modelname,
						buildingid
						);
				}
				else if(taskid == (int)ETaskCategory.eSolveRequestFriendOffline) // 成为好友之前，离线请求
				{
					string msg = response.bakstr;
					string buildingname = response.buildingbase[0].buildingname;
					string buildingmsg = response.buildingbase[0].buildingmemo;
					string modelname = response.buildingbase[0].modelname;
				}
				else if( taskid == (int)ETaskCategory.eDealFriendRequest) // 成为好友时回馈信息
				{
					// The accepted-friend callback gets the same fields as a friend request except
					// the building id.
					string msg = response.bakstr;
					string buildingname = response.buildingbase[0].buildingname;
					string buildingmsg = response.buildingbase[0].buildingmemo;
					string modelname = response.buildingbase[0].modelname;
					
					// 回馈请求好友反馈
					KGameManager.Get().m_networkService.OnlineAgreedToMakeFriends(
						msg, 
						buildingname,
						buildingmsg,
						modelname
						);					
				}
				else if( taskid == (int)ETaskCategory.eSolveMessageUser) // 处理人到人的信息
				{
					// For person-to-person chat, buildingid carries the guid and buildingmemo
					// carries the message text.
					string guid = response.buildingbase[0].buildingid;
					string buildingmsg = response.buildingbase[0].buildingmemo;
					
					KGameManager.Get().m_networkService.ReceivePersonChat(guid, buildingmsg);					
				}
				else if( taskid == (int)ETaskCategory.eOnlineOnoffFriend) // 好友上线
				{
					// Friend online and offline pushes carry only the friend's guid, in
					// buildingid.
					string guid = response.buildingbase[0].buildingid;
					
					KGameManager.Get().m_networkService.ReceiveFriendOnline(guid);					
				}
				else if( taskid == (int)ETaskCategory.eOfflineOnoffFriend) // 好友下线
				{
					string guid = response.buildingbase[0].buildingid;
					
					KGameManager.Get().m_networkService.ReceiveFriendOffline(guid);					
				}
				else if( taskid == (int)ETaskCategory.ePublishAgreed) // 添加好友房间
				{
					// Adding a friend room passes both the guid and the memo text. The two removal
					// cases below pass only the guid.
					string guid = response.buildingbase[0].buildingid;
					string buildingmsg = response.buildingbase[0].buildingmemo;
					
					KGameManager.Get().m_networkService.AddFriendRoom(guid, buildingmsg);	
					
				}
				else if( taskid == (int)ETaskCategory.ePublishCancel) // 移除好友房间
				{
					string guid = response.buildingbase[0].buildingid;
					string buildingmsg = response.buildingbase[0].buildingmemo;

					KGameManager.Get().m_networkService.RemoveFriendRoom(guid);
				}
				else if( taskid == (int)ETaskCategory.eAgreedCancel) // 移除好友房间
				{
					string guid = response.buildingbase[0].buildingid;
					string buildingmsg = response.buildingbase[0].buildingmemo;
					
					// eAgreedCancel logs the guid and then removes the room just as ePublishCancel
					// does.
					Debug.Log(guid + ":   cancel room");

					KGameManager.Get().m_networkService.RemoveFriendRoom(guid);
					
				}
				else if( taskid == (int)ETaskCategory.eOnlineRemoveFriend) // 删除好友
				{
					string guid = response.buildingbase[0].buildingid;

					KGameManager.Get().m_networkService.ReceiveOnlineRemoveFriend(guid);	
				}
				else if( taskid == (int)ETaskCategory.eFinishTask) // 处理成功任务
				{
					// The finish, advance and cancel task pushes each pass only buildingid to the
					// service.
					KGameManager.Get().m_networkService.FinishTask(response.buildingbase[0].buildingid);
				}
				else if( taskid == (int)ETaskCategory.eAdvanceTask) // 处理成功任务
				{
					KGameManager.Get().m_networkService.AdvanceTask(response.buildingbase[0].buildingid);
				}
				else if( taskid == (int)ETaskCategory.eCancelTask) // 处理失败任务
				{
					KGameManager.Get().m_networkService.CancelTask(response.buildingbase[0].buildingid);
				}
				else if( taskid == (int)ETaskCategory.eRespawnTask) // 重生任务
				{
					// The respawn task reads response.taskinfo[0], so that list must be non-empty
					// for this kind.
					KGameManager.Get().m_networkService.RespawnTask(response.taskinfo[0]);
				}

				else if(taskid == (int)ETaskCategory.eRequestHire) // 1. eRequestHire - OnlineRequestHire - 收到团长对自己的雇佣请求
				{
					// Builds a hire request from the first building record. buildingid becomes the
					// guid, buildingname the user name, buildingmemo the rank, poweradd the
					// victory count and oreadd the failure count.
					KDBCandidate request = new KDBCandidate();

					request.m_guid 			= response.buildingbase[0].buildingid 	as string;
					request.m_userName 		= response.buildingbase[0].buildingname as string;
					request.m_rank 			= response.buildingbase[0].buildingmemo as string;
					request.m_victoryCnt 	= response.buildingbase[0].poweradd;
					request.m_failureCnt 	= response.buildingbase[0].oreadd;

					KMsg1 newMsg = new KMsg1("OnlineRequestHire", request);
					// The candidate is sent out as the "OnlineRequestHire" event, not through the
					// network service.
					newMsg.Emit(-1, true);
				}
				else if(taskid == (int)ETaskCategory.eResponseRequestHire) // 2. eResponseRequestHire - OnlineAddNewMember - 因为你的雇佣申请被接受
				{
					KDBLegionMember member = new KDBLegionMember();
					
					member.m_guid 		= response.buildingbase[0].buildingid 	as string;
					member.m_name 		= response.buildingbase[0].buildingname as string;
					member.m_rank 		= response.buildingbase[0].buildingmemo as string;

					// A modelname of "N" means head icon 1. Any other value must be an integer
					// string, because int.Parse throws FormatException otherwise. For example, "7"
					// gives icon 7.
					if(response.buildingbase[0].modelname == "N") 
					{
						member.m_headIcon = 1;
					}
					else
					{
						member.m_headIcon 	= int.Parse(response.buildingbase[0].modelname);
					}

					// A new member starts as a soldier with zero victories, failures, medals,
					// score and denote. Its join bonus is copied from this user's own legion
					// recruit notice.
					member.m_denote 	= 0;
					member.m_eIdentity 	= KDBLegionMember.EIdentity.eMilitaryPost_Soldier;
					member.m_victory 	= 0;
					member.m_failure 	= 0;
					member.m_medal 		= 0;
					member.m_score 		= 0;
					member.m_joinBonus	= KGameManager.Get().m_dbUserInfo.m_myLegion.m_dbRecruitNotify.m_payCoins;
					// The join date is today's local date turned into a string with the current
					// culture.
					member.m_joinDate	= System.DateTime.Today.ToString();

					KMsg1 newMsg = new KMsg1("OnlineAddNewMember", member);
					newMsg.Emit(-1, true);
				}
				else if(taskid == (int)ETaskCategory.eLegionRecruitNotifyTimeOut) // 3. 因为雇佣请求过期时间到而删除
				{	
					int recruitLevelCoins 			= response.buildingbase[0].treeid;
					int recruitInitLevelCoins 		= response.buildingbase[0].initlevel;

					// Only the initlevel value is emitted with "ReturnCoinsOnDeleteRecruitNotify".
					KMsg1 newMsg = new KMsg1("ReturnCoinsOnDeleteRecruitNotify", recruitInitLevelCoins);
					newMsg.Emit(-1, true);
				}

				else if (taskid == (int)ETaskCategory.eNewUserArena)// 启动竞技场
				{
					
				}
				else if (taskid == (int)ETaskCategory.eNewUserFort)
				{	
					//启动要塞
					string buildingid = response.allbuilding[0].buildingid;
					string buildingname = response.allbuilding[0].buildingname;
					string buildingmsg = response.allbuilding[0].buildingmemo;
					string strStatus = response.allbuilding[0].status;
					int nLevel = response.allbuilding[0].levels;
					int initlevels = response.allbuilding[0].initlevel;
					string userid = response.allbuilding[0].userid;
					string modelname = response.allbuilding[0].modelname;
				}
				else if (taskid == (int)ETaskCategory.eUpdateFortLevels)
				{
					//要塞升级引发相关的资源信息更新
					string buildingid = response.allbuilding[0].buildingid;
					string buildingname = response.allbuilding[0].buildingname;
					int initlevels = response.allbuilding[0].initlevel;
					string userid = response.allbuilding[0].userid;
					string modelname = response.allbuilding[0].modelname;
				}
				else if (taskid == (int)ETaskCategory.eOpenArena)// 启动竞技场
				{

					// Opening the arena sets the active flag and hides the countdown label.
					Debug.Log("open arena");
					KGameManager.Get().m_dbUserInfo.m_isActiveArena = true;
					KGameManager.Get().m_entryState.m_activeArenaTimerLabel.gameObject.SetActive(false);

				}
				else if (taskid == (int)ETaskCategory.eCloseArena)// 关闭竞技场
				{

					Debug.Log("close arena");
					KGameManager.Get().m_dbUserInfo.m_isActiveArena = false;	

					// Closing the arena reads the stop time from buildingbase[0].initlevel and
					// starts a fresh KTimer with it. The countdown label is shown again.
					int arenaStopTime = response.buildingbase[0].initlevel;
					KGameManager.Get().m_dbUserInfo.m_arenaActiveTimer = new KTimer(arenaStopTime);
					KGameManager.Get().m_entryState.m_activeArenaTimerLabel.gameObject.SetActive(true);

				}
			}
		}

		/// <summary>
		/// 创建角色/修改个人信息
		/// </summary>
		/// <param name="response"></param>
		public static void CreateUserInfoInvoke(DBResponseMessage response)
		{
			// "NO" and any other non-OK result both call CreateUserFailed. They differ only in
			// what is logged.
			if(response.result.Equals("OK"))
			{
				//创建角色 服务器数据更新成功
				Debug.Log("modify succeed!");
				KGameManager.Get().m_networkService.CreateUserSucceed();

			}
			else if(response.result.Equals("NO"))
			{
				// 位能修改0
				Debug.Log("It is modified only once!");
				KGameManager.Get().m_networkService.CreateUserFailed();
			}
			else
			{
				//创建角色 服务器数据更新失败
				Debug.Log("modify failed!");
				KGameManager.Get().m_networkService.CreateUserFailed();
			}
		}

		/// <summary>
		/// 注册服务器信息（房间信息）
		/// </summary>
		/// <param name="message"></param>
		public static void RegisterHostInvoke(ResponseMessage message)
		{

			// A null result counts as failure. On success the peer becomes Server before
			// OnRegisted_MasterServer and the service callback run.
			if (message.result != null && message.result.Equals("OK"))
			{

				Network.peerType = NetworkPeerType.Server;
				Network.OnRegisted_MasterServer();

				KGameManager.Get().m_networkService.RegisterHostInvoke(true);
				Debug.Log("register server succeed!");
			}
			else
			{
				KGameManager.Get().m_networkService.RegisterHostInvoke(false);

				Console.WriteLine("register server failed!");
			}
		}

		/// <summary>
		/// 请求服务器列表
		/// </summary>
		/// <param name="message"></param>
		public static void RequestHostListInvoke(ResponseMessage message)
		{
			// Rebuilds the host list: it is cleared first, then every room in the reply is added
			// as a HostData.
			if (message.result != null && message.result.Equals("OK"))
			{
				MasterServer.ClearHostList();

				RoomList roomList = message.roomlist;
				if(roomList != null)
				{
					for(int i = 0; i < roomList.rooms.Count; i ++)
					{
						MasterServer.addHost(new HostData {
							 guid = roomList.rooms[i].guid,
							 gameName = roomList.rooms[i].roomname,
							 playerLimit = roomList.rooms[i].limitnum,
							 connectedPlayers = roomList.rooms[i].connected,
							 waiting = roomList.rooms[i].waiting
						 });
					}
					
					// The list-ready callback fires only when a room list was present. With a null
					// roomlist the cleared list stays empty and no callback is made.
					Network.OnRequestHostList_ToServer();
				}
			}
			else
			{
				Console.WriteLine("register server failed!");
			}
		}

		/// <summary>
		/// 请求服务器信息
		/// </summary>
		/// <param name="message"></param>
		public static void RequestOneServerInvoke(ResponseMessage message)
		{
			// Picks a room to join. With "OK" the first room becomes RequestHostServer and is
			// connected to through its guid. "Auto" makes this peer a server. Any other result,
			// including null, clears RequestHostServer.
			if (message.result != null && message.result.Equals("OK"))
			{

				RoomList roomList = message.roomlist;
				if(roomList != null)
				{
					if(roomList.rooms.Count > 0)
					{

						// Only rooms[0] is used. The reply's other rooms are ignored.
						RequestHostServer = new HostData
						{
							guid = roomList.rooms[0].guid,
							gameName = roomList.rooms[0].roomname,
							playerLimit = roomList.rooms[0].limitnum,
							connectedPlayers = roomList.rooms[0].connected,
							waiting = roomList.rooms[0].waiting
						};
						
						// Network.Connect is given the guid just stored in RequestHostServer.
						Network.Connect(RequestHostServer.guid);
					}
					else
					{
						Debug.LogError("RequestOneServerInvoke count = 0!");
					}
				}
				else
				{
					Debug.LogError("RequestOneServerInvoke is null!");
				}
			}
			else if (message.result != null && message.result.Equals("Auto"))
			{
				// "Auto" means no room was returned. The peer becomes Server, sets itself up with
				// AutoInitializeServer, and reports the registration as if it had registered a
				// host.
				Network.peerType = NetworkPeerType.Server;
				Network.AutoInitializeServer();
				Network.OnRegisted_MasterServer();
				
				Debug.Log("register server succeed!");
			}
			else
			{
				// Cleared on failure, so a room chosen by an earlier request is not reused.
				RequestHostServer = null;
				
				Console.WriteLine("register server failed!");
			}
		}

		/// <summary>
		/// 注销服务器信息
		/// </summary>
		/// <param name="message"></param>
		public static void UnregisterHostInvoke(ResponseMessage message)
		{
			if (message.result != null && message.result.Equals("OK"))
			{

				// The log shows peerType before the reset below. Only "OK" is handled; any other
				// result leaves the state unchanged.
				Debug.Log("unregister server succeed!" + Network.peerType);

				// Returns to Logined before raising the disconnect event with the Disconnected
				// reason.
				Network.peerType = NetworkPeerType.Logined;
				Network.OnDisconnected_FromServer(NetworkDisconnection.Disconnected);
			}
		}

		/// <summary>
		/// 跡宎forum腔覃蚚 情報コ
		/// </summary>
		/// <param name="message"></param>
		public static void UpdateHostInfoInvoke(ResponseMessage message)
		{
			if (message.result != null && message.result.Equals("OK"))
			{
				Debug.Log("Update Host succeed!");
				// Host info updates report only a success flag. A null result counts as failure.
				KGameManager.Get().m_networkService.OnUpdateHostInfoInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.OnUpdateHostInfoInvoke(false);
			}
		}

		public static void FindProductAmmoInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// The count is read for logging, so ammoinfo must be non-null on an "OK" reply.
				// Both paths pass the list with a success flag.
				Debug.Log("ammo count:" + response.ammoinfo.Count);
				KGameManager.Get().m_networkService.FindProductAmmoInvoke(response.ammoinfo, true);
			}
			else
			{
				Debug.Log("ammo none");
				KGameManager.Get().m_networkService.FindProductAmmoInvoke(response.ammoinfo, false);
			}
		}

		public static void ProductAmmoInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// Logs the product id from setbuildinginfo. The service gets only the flag.
				Debug.Log("ammo productid:" + response.setbuildinginfo.productid);
				KGameManager.Get().m_networkService.ProductAmmoInvoke(true);
			}
			else
			{
				Debug.Log("ammo product failed");
				KGameManager.Get().m_networkService.ProductAmmoInvoke(false);
			}
		}

		public static void FindWeaponSkillInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// The weapon skill and production skill lookups follow the same pattern: on "OK"
				// the skillinfo count is logged, then the list goes to the service with a flag.
				Debug.Log("WeaponSkill count:" + response.skillinfo.Count);
				KGameManager.Get().m_networkService.FindWeaponSkillInvoke(response.skillinfo, true);
			}
			else
			{
				Debug.Log("WeaponSkill none");
				KGameManager.Get().m_networkService.FindWeaponSkillInvoke(response.skillinfo, false);
			}
		}

		public static void FindProductSkillInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				Debug.Log("skill count:" + response.skillinfo.Count);
				KGameManager.Get().m_networkService.FindProductSkillInvoke(response.skillinfo, true);
			}
			else
			{
				Debug.Log("skill none");
				KGameManager.Get().m_networkService.FindProductSkillInvoke(response.skillinfo, false);
			}
		}

		public static void ProductSkillInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// Logs the produced skill id on success and the result code on failure, then
				// reports only the flag.
				Debug.Log("skill productid:" + response.setbuildinginfo.productid);
				KGameManager.Get().m_networkService.ProductSkillInvoke(true);
			}
			else
			{
				Debug.Log("skill product failed:  " + response.result);
				KGameManager.Get().m_networkService.ProductSkillInvoke(false);
			}
		}

		//祥褐璃换 為すぞ呯
		public static void UserSkillInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// Only logs the size of userhaveskill. No service callback is made.
				Debug.Log("user skill productid:" + response.userhaveskill.Count);
			}
			else
			{
				Debug.Log("user skill product failed");
			}
		}

		//なかさ換 / 覃蚚黍旻毞
		public static void ClothingSkillInvoke(DBResponseMessage response)
		{
			// The result code picks the action. "CLOTHING" calls PutOnComponent, "NOCLOTHING"
			// calls TakeOffComponent, and anything else is logged and reported as failure.
			if (response.result.Equals("CLOTHING"))
			{
				// /覃蚚呯諾
				KGameManager.Get().m_networkService.PutOnComponent();
			}
			else if (response.result.Equals("NOCLOTHING"))
			{
				// /覃蚚/黍旻
				KGameManager.Get().m_networkService.TakeOffComponent();
			}
			else
			{
				Debug.Log("user skill clothing failed: " + response.result);

				KGameManager.Get().m_networkService.OnPutOnOrTakeOffComponentFailed();
			}
		}

		//潰脤譏悵諞梓
		public static void SelectUserAmmoListInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				int count = response.equipmentinfo.Count;			
			}
			else
			{
				// Only the failure is logged. No callback on either path.
				Debug.Log("find user Ammo List failed");
			}
		}

		//祥褐諳ど
		public static void SelectUserAttackInvoke(DBResponseMessage response)
		{

			if (response.result.Equals("OK"))
			{

			}
			else
			{
				Debug.Log("find User Attack failed");
			}
		}


		public static void UpgradeUserForResultInvoke(DBResponseMessage response)
		{

			// "OK" means the update was stored without a rank upgrade, so UpgradeRank gets false.
			// "OKUP" means it was stored with an upgrade, so it gets true. Other results make no
			// call.
			if (response.result.Equals("OK"))
			{
				//息崝揭燴統杅悳晚遑 撻え 龀撻や社衾奀潔 測紲 
				Debug.Log("update succeed but not upgrade!");

				KGameManager.Get().m_networkService.UpgradeRank(false);
			}
			else if (response.result.Equals("OKUP"))
			{
				//息崝揭燴統杅悳晚遑 撻や社 衾奀潔湮模 測紲  龀撻え
				Debug.Log("update succeed and upgrade!");

				KGameManager.Get().m_networkService.UpgradeRank(true);
			}
			
		}

		public static void ModifySystemForConfigInvoke(DBResponseMessage response)
		{

			if (response.result.Equals("OK"))
			{
				Debug.Log("ModifySystemForConfigInvoke succeed!");

			
			}
			else
			{
				Debug.Log("ModifySystemForConfigInvoke failed!");

			
			}
		}
		public static void ProductOreOrPowerInvoke(DBResponseMessage response)
		{

			// "P" starts power production and calls the service with (false, true). "O" starts ore
			// production and calls it with (true, true). The first flag is true only for ore, and
			// the second marks success. Any other code gives (false, false).
			if (response.result.Equals("P"))
			{
				Debug.Log("product power start!");
				KGameManager.Get().m_networkService.ProductOreOrPowerInvoke(false, true);
			}
			else if (response.result.Equals("O"))
			{
				Debug.Log("product ore start!");
				KGameManager.Get().m_networkService.ProductOreOrPowerInvoke(true, true);
			}
			else
			{
				Debug.Log("ProductOreOrPowerInvoke failed!");
				KGameManager.Get().m_networkService.ProductOreOrPowerInvoke(false, false);
			}
		}

		public static void ResetDatabaseInvoke(DBResponseMessage response)
		{
			
			// Logs success whatever result the reply carries.
			Debug.Log("ResetDatabaseInvoke succeed!");

			
		}

		public static void BuySomethingByOreInvoke(DBResponseMessage response)
		{

			if (response.result.Equals("OK"))
			{
				Debug.Log("BuySomethingByOreInvoke succeed!");
				KGameManager.Get().m_networkService.BuySomethingByOreInvoke(true);

			}
			else if (response.result.Equals("not"))
			{
				// "not" and any other failure both send false. They differ only in the log text.
				Debug.Log("money not enough!");
				KGameManager.Get().m_networkService.BuySomethingByOreInvoke(false);

			}
			else
			{
				Debug.Log("BuySomethingByOreInvoke failed!");
				KGameManager.Get().m_networkService.BuySomethingByOreInvoke(false);
			}
		}
		/// <summary>
		/// 辛ore
		/// </summary>
		/// <param name="response">Response.</param>
		public static void BuyOreInvoke(DBResponseMessage response)
		{

			// Buying ore and buying power by ore only log the outcome. No service callback is
			// made.
			if (response.result.Equals("OK"))
			{
				Debug.Log("BuyOreInvoke succeed!");
			}
			else
			{
				Debug.Log("BuyOreInvoke failed!");
			}
		}

		public static void BuyPowerByOreInvoke(DBResponseMessage response)
		{

			if (response.result.Equals("OK"))
			{
				Debug.Log("BuyPowerByOreInvoke succeed!");
			}
			else
			{
				Debug.Log("BuyPowerByOreInvoke failed!");
			}
		}

		public static void BuyDoubleInvoke(DBResponseMessage response)
		{

			if (response.result.Equals("OK"))
			{
				Debug.Log("BuyDoubleInvoke succeed!");
				// A bought double is reported through AddExp2Invoke.
				KGameManager.Get().m_networkService.AddExp2Invoke(true);

			}
			else
			{
				Debug.Log("BuyDoubleInvoke failed!");
				KGameManager.Get().m_networkService.AddExp2Invoke(false);
			}
		}

		public static void FindRankInfoInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// Rank info and system messages both pass the whole response together with the
				// flag, so the receiver reads the data only when the flag is true.
				KGameManager.Get().m_networkService.FindRankInfoInvoke(true, response);

				Debug.Log("FindRankInfoInvoke succeed!");
			}
			else
			{
				KGameManager.Get().m_networkService.FindRankInfoInvoke(false, response);
				Debug.Log("FindRankInfoInvoke failed,no record!");
			}
		}

		public static void ReadSystemMessageInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.ReadSystemMessageInvoke(response, true);
				
				Debug.Log("ReadSystemMessageInvoke succeed!");
			}
			else
			{
				KGameManager.Get().m_networkService.ReadSystemMessageInvoke(response, false);
				Debug.Log("ReadSystemMessageInvoke failed,no record!");
			}
		}

		public static void ModifyImageInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// The image change, lottery, ore/coin, ammo and speed-up handlers below each pass
				// only whether the result was "OK". The lottery handler also passes the response.
				KGameManager.Get().m_networkService.ModifyImageInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.ModifyImageInvoke(false);
			}
		}
		public static void ModifyNewUserStatusInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{

			}
			else
			{
			}
		}

		/// <summary>
		/// User lottery.
		/// </summary>
		/// <param name="response">Response.</param>
		public static void UserLotteryInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.UserLotteryInvoke(response, true);
			}
			else
			{
				KGameManager.Get().m_networkService.UserLotteryInvoke(response, false);
			}
		}
		
		public static void AddOreOrCoinsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.AddOreOrCoinsInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.AddOreOrCoinsInvoke(false);
			}
		}
		
		public static void AddAmmoInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.AddAmmoInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.AddAmmoInvoke(false);
			}
		}
		
		public static void SpeedUpInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.SpeedUpInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.SpeedUpInvoke(false);
			}
		}
		
		public static void BuyCoinsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// Only logs, as a warning, whether the coin purchase succeeded.
				Debug.LogWarning("BuyCoinsInvoke - ok");
			}
			else
			{
				Debug.LogWarning("BuyCoinsInvoke - false");
			}
		}
		
		public static void BuyOreByCoinsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// Reports only whether the result was "OK".
				KGameManager.Get().m_networkService.BuyOreByCoinsInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.BuyOreByCoinsInvoke(false);
			}
		}

		/// <summary>
		/// "not" (not enough coins), "exist" and any other failure all send false, so the service
		/// cannot tell which one happened.
		/// </summary>
		public static void BuyUnitByCoinsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.BuyUnitByCoinsInvoke(true);
			}
			else if (response.result.Equals("not"))
			{
				KGameManager.Get().m_networkService.BuyUnitByCoinsInvoke(false);
				//not enough coins
			}
			else if (response.result.Equals("exist"))
			{
				//exist 
				KGameManager.Get().m_networkService.BuyUnitByCoinsInvoke(false);
			}
			else
			{
				KGameManager.Get().m_networkService.BuyUnitByCoinsInvoke(false);
			}
		}

		/// <summary>
		/// Same mapping as BuyUnitByCoinsInvoke without the "exist" case: only "OK" gives true.
		/// </summary>
		public static void BuyUnlimitsOrRenameByCoinsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.BuyUnlimitsOrRenameByCoinsInvoke(true);
			}
			else if (response.result.Equals("not"))
			{
				KGameManager.Get().m_networkService.BuyUnlimitsOrRenameByCoinsInvoke(false);
				//not enough coins
			}
			else
			{
				KGameManager.Get().m_networkService.BuyUnlimitsOrRenameByCoinsInvoke(false);
			}
		}
		
		public static void CheckSingleInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
			}
			else if (response.result.Equals("not"))
			{
			}
		}
		
		public static void GetSingleInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// The service is called only on success, with response.baknum. A failed reply
				// makes no call.
				KGameManager.Get().m_networkService.GetSingleInvoke(response.baknum, true);
			}
			else
			{
			}
		}

		public static void CheckReceiptInvoke(DBResponseMessage response)
		{
			
			if (response.result.Equals("OK"))
			{
				// On failure, ainums and baknum are replaced with 0 while tasknums is still passed
				// through.
				KGameManager.Get().m_networkService.BuyGoldInvoke(true, response.tasknums, response.ainums, response.baknum);
			}
			else
			{
				KGameManager.Get().m_networkService.BuyGoldInvoke(false, response.tasknums, 0, 0);
			}
		}

		public static void SendMsgToOnlineUsersInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// Reports only whether broadcasting to online users succeeded.
				KGameManager.Get().m_networkService.SendMsgToOnlineUsersInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.SendMsgToOnlineUsersInvoke(false);
			}
		}

		// 墊妀P2P
		public static void RequestFriendInvoke(DBResponseMessage response)
		{
			// Turns the result into one of three strings for the service: "OK", "exist", or
			// "error" for anything else.
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.RequestFriendInvoke("OK");
			}
			else if (response.result.Equals("exist"))
			{
				KGameManager.Get().m_networkService.RequestFriendInvoke("exist");
			}
			else
			{
				KGameManager.Get().m_networkService.RequestFriendInvoke("error");
			}
		}

		public static void FindUserInfoInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				if (response.friendlist.Count > 0)
				{
					string friendid = response.friendlist[0].friendid;
					string friendname = response.friendlist[0].friendname;
					string treename = response.friendlist[0].treename;
					string friendimg = response.friendlist[0].friendimg;
					
					int msgtype = response.friendlist[0].msgtype;
				}
			}
			else
			{
				
			}
		}

		public static void FindRequestFriendInvoke(DBResponseMessage response)
		{
			// Passes the response on without checking result. The receiver must look at the result
			// itself.
			KGameManager.Get().m_networkService.FindRequestFriendInvoke(response);
		}

		public static void DealRequestFriendInvoke(DBResponseMessage response)
		{
			// "exist" also counts as success, so handling a request that was already handled
			// reports true.
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.DealRequestFriendInvoke(true);
			}
			else if (response.result.Equals("exist"))
			{
				KGameManager.Get().m_networkService.DealRequestFriendInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.DealRequestFriendInvoke(false);
			}
		}

		public static void SendMessageToUserInvoke(DBResponseMessage response)
		{
			// "online" gives (true, true): sent and can chat live. "OK" gives (true, false):
			// stored as a message. "not" and any other result give (false, false).
			if (response.result.Equals("online"))
			{
				//目标玩家在线 可以直接聊天
				KGameManager.Get().m_networkService.SendMessageToUserInvoke(true, true);
			}
			else if (response.result.Equals("OK"))
			{
				//目标玩家未登录 留言
				KGameManager.Get().m_networkService.SendMessageToUserInvoke(true, false);
			}
			else if (response.result.Equals("not"))
			{
				//拉黑，不给对方发送消息了
				KGameManager.Get().m_networkService.SendMessageToUserInvoke(false, false);
			}
			else
			{
				KGameManager.Get().m_networkService.SendMessageToUserInvoke(false, false);
			}
		}

		public static void FindUnreadMessageInvoke(DBResponseMessage response)
		{
			// Like FindRequestFriendInvoke, the whole response goes to the service whatever the
			// result.
			KGameManager.Get().m_networkService.FindUnreadMessageInvoke(response);
		}

		public static void SubscribeMasterInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				// The friend list goes to the service only on success. On failure it gets null.
				KGameManager.Get().m_networkService.SubscribeMasterInvoke(true, response.friendlist);
			}
			else
			{
				KGameManager.Get().m_networkService.SubscribeMasterInvoke(false, null);
			}

		}

		public static void UnSubscribeMasterInvoke(DBResponseMessage response)
		{
			// Only logs that the unsubscribe reply arrived.
			Debug.Log("UnSubscribeMasterInvoke");
		}

		public static void RemoveFriendsInvoke(DBResponseMessage response)
		{
			// "not" is also reported as a successful removal. Only other codes give false.
			if (response.result.Equals("OK"))
			{
				KGameManager.Get().m_networkService.RemoveFriendsInvoke(true);
			}
			else if (response.result.Equals("not"))
			{
				KGameManager.Get().m_networkService.RemoveFriendsInvoke(true);
			}
			else
			{
				KGameManager.Get().m_networkService.RemoveFriendsInvoke(false);
			}
		}

		public static void BuySlotInvoke(DBResponseMessage response)
		{
            // "not" (not enough diamonds) and "exist" (already unlocked) both report false, the
            // same as an unknown code.
            Debug.Log("BuySlotInvoke: " + response.result);
            if (response.result.Equals("OK"))//成功
            {
                KGameManager.Get().m_networkService.BuySlotInvoke(true);
            }
            else if (response.result.Equals("not"))//数字账户钻石不足
            {
                KGameManager.Get().m_networkService.BuySlotInvoke(false);
            }
            else if (response.result.Equals("exist"))//已解锁
            {
                KGameManager.Get().m_networkService.BuySlotInvoke(false);
            }
            else
            {
                KGameManager.Get().m_networkService.BuySlotInvoke(false);
            }
		}

		public static void ReceiveTaskInvoke(DBResponseMessage response)
		{
			// "exist" and unknown codes both report false. They differ only in the log text.
			if (response.result.Equals("OK"))
			{
				Debug.Log("ReceiveTaskInvoke() - ok");
				KGameManager.Get().m_networkService.ReceiveTaskInvoke(true);
			}
			else if (response.result.Equals("exist"))
			{
				Debug.Log("ReceiveTaskInvoke() - exist");
				KGameManager.Get().m_networkService.ReceiveTaskInvoke(false);
			}
			else
			{
				Debug.Log("ReceiveTaskInvoke() - error");
				KGameManager.Get().m_networkService.ReceiveTaskInvoke(false);
			}
		}

		/// <summary>
		/// 创建军团
		/// </summary>
		/// <param name="response"></param>
		public static void CreateCorpInvoke(DBResponseMessage response)
		{
			// The legion handlers below share one pattern. The result string is turned into an
			// EServerResponse value, then a named KMsg event carrying that value is emitted
			// instead of calling the network service.
			EServerResponse msg;

			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eCreateCorp_OK;
			}
			else if (response.result.Equals("already"))
			{
				msg = EServerResponse.eCreateCorp_AlreadyJoinLegion;
			}
			else if (response.result.Equals("name"))
			{
				msg = EServerResponse.eCreateCorp_ExistLegionName;
			}
			else if (response.result.Equals("not"))
			{
				msg = EServerResponse.eCreateCorp_NotEnoughGold;
			}
			else
			{
				// Any code not listed above becomes the generic error value.
				msg = EServerResponse.eCreateCorp_Error;
			}

			KMsg1 newMsg = new KMsg1("ResponseCreateLegion", msg);
			newMsg.Emit(-1, true);
		}

		/// <summary>
		/// 发布招募
		/// </summary>
		/// <param name="response"></param>
		public static void PublicHireInvoke(DBResponseMessage response)
		{
			EServerResponse msg;
			
			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eIssueRecruitNotify_OK;
			}
			else if (response.result.Equals("exist"))
			{
				msg = EServerResponse.eIssueRecruitNotify_Exist;
			}
			else if (response.result.Equals("not"))
			{
				msg = EServerResponse.eIssueRecruitNotify_NotEnoughGold;
			}
			else
			{
				msg = EServerResponse.eIssueRecruitNotify_Error;
			}

			// Along with the status, this event carries response.baknum.
			KMsg2 newMsg = new KMsg2("ResponseIssueRecruitNotify", msg, response.baknum);
			newMsg.Emit(-1, true);
		}

		/// <summary>
		/// 查询军团招募信息
		/// </summary>
		/// <param name="response"></param>
		/// 
		public static void PublicHireListInvoke(DBResponseMessage response)
		{
			EServerResponse msg;

			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eQueryHireList_OK;
			}
			else
			{
				msg = EServerResponse.eQueryHireList_Error;
			}
			// Carries the whole response, so listeners can read the hire list once the status is
			// OK.
			KMsg2 newMsg = new KMsg2("ResponseQueryHireInfoList", msg, response);
			newMsg.Emit(-1, true);
		}

		/// <summary>
		/// 查询军团成员列表
		/// </summary>
		/// <param name="response"></param>
		public static void CorpsLoginLsitInvoke(DBResponseMessage response)
		{
			EServerResponse msg;

			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eQueryCropInfo_OK;
			}
			else if (response.result.Equals("not"))
			{
				msg = EServerResponse.eQueryCropInfo_NotExist;
			}
			else
			{
				msg = EServerResponse.eQueryCropInfo_Error;
			}

			// "not" means the legion does not exist. The whole response goes with the status.
			KMsg2 newMsg = new KMsg2("ResponseQueryLegionInfo", msg, response);
			newMsg.Emit(-1, true);
		}

		public static void DealRequestHireInvoke(DBResponseMessage response)
		{
			EServerResponse msg;

			// "OVER" counts the same as "OK". "none" means the candidate already joined another
			// legion.
			if (response.result.Equals("OK")
			 || response.result.Equals("OVER"))
			{
				msg = EServerResponse.eSubmitHireDecision_OK;
			}
			else if (response.result.Equals("none"))
			{
				msg = EServerResponse.eSubmitHireDecision_AlreadyJoinOtherCorp;
			}
			else
			{
				msg = EServerResponse.eSubmitHireDecision_Error;
			}
			
			KMsg1 newMsg = new KMsg1("SubmitHireDecisionFeedback", msg);
			newMsg.Emit(-1, true);
		}

		/// <summary>
		/// 申请加入军团
		/// </summary>
		/// <param name="response"></param>
		public static void RequestHireInvoke(DBResponseMessage response)
		{
			EServerResponse msg;

			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eApplyJoinLegion_OK;
			}
			else if (response.result.Equals("exist"))
			{
				msg = EServerResponse.eApplyJoinLegion_Exist;
			}
			else
			{
				msg = EServerResponse.eApplyJoinLegion_Error;
			}

			// "exist" means an application is already pending, which is reported apart from the
			// generic error.
			KMsg1 newMsg = new KMsg1("ResponseApplyJoinLegion", msg);
			newMsg.Emit(-1, true);
		}

		/// <summary>
		/// 删除招募
		/// </summary>
		/// <param name="response"></param>
		public static void DeleteRequestHireInvoke(DBResponseMessage response)
		{
			EServerResponse msg;

			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eDeleteLegionRecruitNotify_OK;
			}
			else if (response.result.Equals("not"))
			{
				msg = EServerResponse.eDeleteLegionRecruitNotify_Not;
			}
			else
			{
				msg = EServerResponse.eDeleteLegionRecruitNotify_Error;
			}
			
			// "not" maps to its own value, separate from the generic error.
			KMsg1 newMsg = new KMsg1("DeleteRecruitNotifyFeedback", msg);
			newMsg.Emit(-1, true);
		}

		public static void CheckPayInvoke(DBResponseMessage response)
		{
			//捡痄炒衾暉濬符旌殿隙腔眒粽ㄐ悵緇
			if (response.result.Equals("OK"))
			{
				//捡痄紲
				KGameManager.Get().m_networkService.BuyGoldInvoke(true, response.tasknums, response.ainums, response.baknum);
			}
			else
			{
				//捡痄湮模
				KGameManager.Get().m_networkService.BuyGoldInvoke(false, response.tasknums, 0, 0);
			}
		}

		public static void UpdateLevelsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
			}
			else
			{
			}
		}

		public static void BuyDiamondsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				//购买成功
			}
			else
			{
				//购买失败
			}
		}

		public static void BuyVipInvoke(DBResponseMessage response)
		{
			EServerResponse msg;
			
			if (response.result.Equals("OK"))
			{
				//购买成功
				msg = EServerResponse.eBuyVIP_OK;
			}
			else if (response.result.Equals("not"))
			{
				//钻石不足
				msg = EServerResponse.eBuyVIP_NotEnoughDiamond;
			}
			else
			{
				//购买失败
				msg = EServerResponse.eBuyVIP_Error;
			}

			// baknum is cast to float for this event's second argument.
			KMsg2 newMsg = new KMsg2("BuyVipInvoke", msg, (float)response.baknum);
			newMsg.Emit(-1, true);
		}

		public static void OfflineRecordInvoke(DBResponseMessage response)
		{
			EServerResponse msg;

			if (response.result.Equals("OK"))
			{
				//提交成功
				msg = EServerResponse.eSubmitOfflineExp_OK;
			}
			else if (response.result.Equals("OKUP"))
			{
				//提交成功，升级了
				msg = EServerResponse.eSubmtOfflineExp_Upgrade;
			}
			else if (response.result.Equals("not"))
			{
				//未满1个小时
				msg = EServerResponse.eSubmitOfflineExp_Over;
			}
			else
			{
				//提交失败
				msg = EServerResponse.eSubmitOfflineExp_Failed;
			}

			// The offline experience result goes straight to the entry state, with baknum, and not
			// through an event. "not" maps to eSubmitOfflineExp_Over.
			KGameManager.Get().m_entryState.OfflineRecordInvoke(msg, response.baknum);
		}

		public static void GiftCoinsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				//赠送成功
			}
			else if (response.result.Equals("not"))
			{
				//已经赠送过
			}
		}

		public static void StartVipGameInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				//开启成功
			}
			else
			{
				//开启失败
			}
		}

		public static void ReceiveVipStatusInvoke(DBResponseMessage response)
		{
			// "S" stores ainums as the remaining teleport count and "R" stores it as the remaining
			// respawn count. Any other code sets both counts to 0.
			if (response.result.Equals("S"))
			{
				//传送卡剩余
				KGameManager.Get().m_dbUserInfo.m_curAvailableTeleportCnt = response.ainums;
			}
			else if (response.result.Equals("R"))
			{
				Debug.Log("ReceiveVipStatusInvoke: " + response.ainums.ToString());
				//复活卡剩余
				KGameManager.Get().m_dbUserInfo.m_curAvailableRespawnCnt = response.ainums;
			}
			else
			{
				KGameManager.Get().m_dbUserInfo.m_curAvailableTeleportCnt = 0;//传送卡剩余
				KGameManager.Get().m_dbUserInfo.m_curAvailableRespawnCnt = 0;//复活卡剩余
			}
		}

		public static void ReceiveGiftInvoke(DBResponseMessage response)
		{
			EServerResponse msg;

			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eReceiveGift_OK;
			}
			else if (response.result.Equals("not"))
			{
				msg = EServerResponse.eReceiveGift_Error;
			}
			else
			{
				msg = EServerResponse.eReceiveGift_Error;
			}

			KMsg1 newMsg = new KMsg1("ReceiveGiftInvoke", msg);
			newMsg.Emit(-1, true);
		}

		public static void LoginSIDGameInvoke(DBResponseMessage response)
		{
			// Uses the same result codes and branches as RegisterInvoke, including "exits"
			// counting as a successful login.
			Debug.Log(response.result);
			if (response.result.Equals("OK"))
			{
				Network.peerType = NetworkPeerType.Logined;
				// 登陆成功 发送当前用户GUID
				KGameManager.Get().m_networkService.OnLoginSucceed(response);
			}
			else if (response.result.Equals("exits"))
			{
				Network.peerType = NetworkPeerType.Logined;
				// 登陆成功 无用户
				KGameManager.Get().m_networkService.OnLoginSucceed(response);
			}
			else if (response.result.Equals("VERSION"))
			{
				//版本过低
				KGameManager.Get().m_networkService.OnRequireNewVersion();
			}
			else if (response.result.Equals("FULL"))
			{
				KGameManager.Get().m_networkService.OnServerBusy();
			}
			else
			{
				Console.WriteLine("recv failed: format error");
				KGameManager.Get().m_networkService.OnLoginFailed();
			}
		}

		/// <summary>
		/// 俇啎婥粽ㄐ悵緇
		/// </summary>
		/// <param name="response"></param>
		public static void ExchangeCodeInvoke(DBResponseMessage response)
		{
			// The default is Invalid, so any result other than "OK" stays Invalid. The explicit
			// "none" branch sets the same value.
			EServerResponse msg = EServerResponse.eExchangeCode_Invalid;

			if (response.result.Equals("OK"))
			{
				msg = EServerResponse.eExchangeCode_OK;
			}
			else if (response.result.Equals("none"))
			{
				msg = EServerResponse.eExchangeCode_Invalid;
			}

			Debug.Log("ExchangeCodeInvoke:  " + msg.ToString());
			// The whole response is emitted with the status, so listeners can read what was
			// redeemed.
			KMsg2 newMsg = new KMsg2("ExchangeCodeInvoke", msg, response);
			newMsg.Emit(-1, true);
		}

		public static void QuitTaskInvoke(DBResponseMessage response)
		{
			// Only logs "OK" or "none". Other results are ignored.
			if (response.result.Equals("OK"))
			{
				// 汒毞恅璃
				Debug.Log("QuitTaskInvoke - ok");
			}
			else if (response.result.Equals("none"))
			{
				// 傖髡恅璃
				Debug.Log("QuitTaskInvoke - none");
			}
		}

		public static void ReduceCoinsInvoke(DBResponseMessage response)
		{
			if (response.result.Equals("OK"))
			{
				//更新成功
			}
			else if (response.result.Equals("not"))
			{
				//金額不足
			}
		}

		public static void ReceiveServerInfoInvoke(string json)
		{
			// Parses the server info JSON with LitJson. The null check comes before any field is
			// read.
			JsonData jsonObject = JsonMapper.ToObject(json);
			KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;

			if ( jsonObject == null )
			{
				return;
			}
			
			// 解析
			KGameManager.Get().m_loginState.OnReceiveStartInfo(jsonObject["title"].ToString(), jsonObject["context"].ToString(), jsonObject["lasturl"].ToString());
			// After the start info, nothing else is processed unless "servernum" is an int and
			// "namelist" is an array. The version check below is nested inside these conditions
			// too.
			if(jsonObject["servernum"].IsInt)
			{
				int servernum = (int)jsonObject["servernum"];
				if(jsonObject["namelist"].IsArray)
				{
					// "updateflag" is optional. Missing or non-int means 0, and the stored server
					// list is then left as it is.
					int updateserverflag = 0;
					if(jsonObject["updateflag"].IsInt)
					{
						updateserverflag = (int)jsonObject["updateflag"];
					}

					if(updateserverflag > 0)
					{
						Debug.Log("update server llist");
						// 更新服务器
						userInfo.m_dbServerList.Clear();
						// Reads index i from four parallel arrays: namelist, iplist, ipport and
						// statuslist. Each needs at least servernum entries. For servernum 2,
						// entries 0 and 1 are read from each.
						for(int i = 0; i != servernum; i++)
						{
							KDBServerItem item = new KDBServerItem();
							item.m_name = jsonObject["namelist"][i].ToString();
							item.m_ip = jsonObject["iplist"][i].ToString();
							item.m_port = jsonObject["ipport"][i].ToString();
							item.m_status = jsonObject["statuslist"][i].ToString();
							userInfo.m_dbServerList.Add(item);
							// Set inside the loop, so with servernum 0 the list is cleared but
							// this flag is not set.
							userInfo.m_needUpdateServerList = true;
						}

						// The rebuilt list is saved only after every entry has been added.
						userInfo.WriteServerList();
					}

					if(jsonObject["version"].IsInt)
					{
						int newversion = (int)jsonObject["version"];
						// A newer integer version than the platform's m_version turns on the
						// upgrade panel, and a download address is picked for the running
						// platform.
						if(newversion > KGameManager.Get().m_platform.m_version)
						{
							Debug.Log("update new version address");
							userInfo.m_needShowUpgradePanel = true;

							// Each platform family reads its own key: urlmac, urlwin, urlandroid
							// or urlios. Any other platform keeps its current m_downloadAddr.
							switch (UnityEngine.Application.platform)
							{
							case RuntimePlatform.OSXPlayer:
							case RuntimePlatform.OSXEditor:
							case RuntimePlatform.OSXWebPlayer:
							{
								userInfo.m_downloadAddr = jsonObject["urlmac"].ToString();
							}
								break;
							case RuntimePlatform.WindowsPlayer:
							case RuntimePlatform.WindowsEditor:
							case RuntimePlatform.WindowsWebPlayer:
							{
								userInfo.m_downloadAddr = jsonObject["urlwin"].ToString();
							}
								break;
							case RuntimePlatform.Android:
							{
								userInfo.m_downloadAddr = jsonObject["urlandroid"].ToString();
							}
								break;
							case RuntimePlatform.IPhonePlayer:
							{
								userInfo.m_downloadAddr = jsonObject["urlios"].ToString();
							}
								break;
							default:
								break;
							}
						}
					}
				}
			}
		}
	}
}
