/*
 * Integer send modes for NetworkView.RPC; each buffered constant equals its unbuffered
 * counterpart, so the value cannot tell them apart.
 */
namespace GameClient
{
using System;
using System.Runtime.CompilerServices;

internal class RPCMode
{
    public const int All = 2;
    public const int Others = 1;
    public const int Server = 0;
    public const int Single = 3;
    public const int ServerBuffered = 0;
    public const int OthersBuffered = 1;
    public const int AllBuffered = 2;
}
}
