/*
 * Lists five error callbacks, each taking a message, for unknown, connect, send, receive and
 * address-parse failures.
 */
using UnityEngine;
using System.Net.Sockets;
using System;

namespace VALBEZA
{
    public interface INetWorkSocketException
    {
        void OnNetWorkUnknowException(String errorMsg);

        void OnConnectServiceException(String errorMsg);

        void OnSendDataException(String errorMsg);

        void OnReceviedDataException(String errorMsg);

        void OnIPParseException(String errorMsg);
    }
}
