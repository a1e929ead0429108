using System.Collections.Generic;

namespace Forindexs
{
    /// <summary>
    /// 查找工具：列表中条目的下标，和按百分比的随机判定
    /// </summary>
    public class ForIndex
    {
        #region 方法
        /// <summary>
        /// 状态列表中该id的下标，没有则-1
        /// </summary>
        public int Forindex(List<State_num> list, int id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == id) return i;
            }
            return -1;
        }

        /// <summary>
        /// 卡牌库中该卡牌的下标，没有则-1
        /// </summary>
        public int Forindex_libraryes(List<RotateCard.libraryes> list, int cardid)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].cardid == cardid) return i;
            }
            return -1;
        }

        /// <summary>
        /// p percent of the calls are true: 30 is true three times in ten.
        /// </summary>
        public bool Chance(float p)
        {
            return UnityEngine.Random.Range(0, 100) < p;
        }
        #endregion
    }
}
