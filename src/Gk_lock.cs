using System;
using System.Collections.Generic;

/// <summary>
/// 一个副本的关卡锁，每关一个，true为未解锁
/// </summary>
[Serializable]
public class Gk_lock
{
    public List<bool> Gklock = new List<bool>();
}

/// <summary>
/// 一个副本的任务完成记录
/// </summary>
[Serializable]
public class Gk_compler
{
}
