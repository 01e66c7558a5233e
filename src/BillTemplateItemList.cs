/*
 * Wraps the template's element list with front insertion, removal by index and selection queries.
 * Add puts each new element at index 0, so index order runs newest first, and BillDesignerCtrl
 * paints from the last index down so index 0 ends on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace BillTemplateTools
{
    [Serializable]
    public class BillTemplateItemList
    {
        /// <summary>
        /// Created by the constructor.
        /// </summary>
        List<BillTemplateItemBase> graphicsList = null;

        public BillTemplateItemList()
        {
            this.graphicsList = new List<BillTemplateItemBase>();
        }

        public int Count
        {
            get { return graphicsList.Count; }
        }

        public BillTemplateItemBase this[int index]
        {
            get { return graphicsList[index]; }
        }

        //返回选中的元素个数
        public int SelectionCount
        {
            get
            {
                int count = 0;
                foreach (BillTemplateItemBase element in this.graphicsList)
                    if (element.Selected == true)
                        count++;
                return count;
            }
        }

        /// <summary>
        /// 返回所有选中的元素
        /// </summary>
        public IEnumerable<BillTemplateItemBase> Selection
        {
            // Lazy iterator over the live list: removing elements while enumerating it throws,
            // which is why DeleteSelect walks indices backward instead.
            get
            {
                foreach (BillTemplateItemBase element in this.graphicsList)
                    if (element.Selected == true)
                        yield return element;
            }
        }

        /// <summary>
        /// 返回被设置为对齐对象的元素
        /// </summary>
        public BillTemplateItemBase AlignDrawObject
        {
            get
            {
                foreach (BillTemplateItemBase dObj in this.graphicsList)
                    if (dObj.IsAlignTarget == true)
                        return dObj;
                return null;
            }
        }
        #region  集合操作
        /// <summary>
        /// 将新增加的元素插入集合的头部
        /// </summary>
        /// <param name="obj"></param>
        public void Add(BillTemplateItemBase obj)
        {
            this.graphicsList.Insert(0,obj);
        }

        /// <summary>
        /// 删除集合中指定位置的元素
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            this.graphicsList.RemoveAt(index);
        }
        #endregion

    }
}
