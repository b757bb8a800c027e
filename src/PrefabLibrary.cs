using System;
using System.Collections.Generic;

public static class PrefabLibrary
{
    public static void Add(List<PrefabConfig> configs) { throw new NotImplementedException(); }
}
