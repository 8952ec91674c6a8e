/*
 * Marks a method as an RPC, with an optional name in funcname, and AllowMultiple lets one method
 * carry several.
 */
namespace GameClient
{
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple=true)]
public sealed class RPC2 : Attribute
{
    public string funcname;

    public RPC2()
    {
    }

    public RPC2(string func_name)
    {
        this.funcname = func_name;
    }
}
}
