using System;

public static class Server
{
    public static AbstractRequest WrapRequest(AbstractRequest request) { throw new NotImplementedException(); }
}
