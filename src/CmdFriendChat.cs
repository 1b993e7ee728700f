/*
 * Sends friend actions and keeps Main.data.friends in step with the server's replies and pushes. A
 * single MANAGE_FRIEND command carries the action code in value, the target player in id and
 * optional text. Its reply is read back in the same CS_Request shape.
 */
using ProtocolClient;
using VALBEZA;

/// <summary>
/// 好友管理; 登录后服务器推送好友列表、好友请求列表和新的好友请求
/// </summary>
public class CmdFriendChat
{
    /// <summary>
    /// These are the action codes for ManageFriend's action argument. Receive reacts only to ACCEPT
    /// and REFUSE.
    /// </summary>
    public const int FRIEND_REQUEST = 3;
    public const int FRIEND_ACCEPT = 4;
    public const int FRIEND_REFUSE = 5;
    public const int FRIEND_REMOVE = 6;

    public void ManageFriend(int action, int playerId, string text)
    {
        Main.net.Send(CmdId.MANAGE_FRIEND, new CS_Request { value = action, id = playerId, text = text });
    }

    public void Receive(int cmd, byte[] frame)
    {
        DataFriends friends = Main.data.friends;
        switch (cmd)
        {
            case CmdId.MANAGE_FRIEND:
                CS_Request request = NetSocket.Read<CS_Request>(frame);
                // Accepting or refusing removes that player's entry from the pending invite list.
                // Request and remove replies change nothing locally.
                if (request.value == FRIEND_ACCEPT || request.value == FRIEND_REFUSE)
                {
                    friends.RemoveInviteList(request.id);
                }
                break;
            case CmdId.FRIEND_LIST:
                friends.SetFriendList(NetSocket.Read<SC_FriendList>(frame).list);
                if (Main.scene.ui != null)
                {
                    // When the UI scene exists, the page list is rebuilt from an array copy of the
                    // stored friends.
                    Main.scene.ui.pageFriends.friendList.SetFriendList(friends.GetFriendList().ToArray());
                }
                break;
            case CmdId.FRIEND_INVITE_LIST:
                friends.SetInviteList(NetSocket.Read<SC_FriendList>(frame).list);
                break;
            case CmdId.FRIEND_INVITE:
                friends.AddInviteItem(NetSocket.Read<FriendLink>(frame));
                break;
        }
    }
}
