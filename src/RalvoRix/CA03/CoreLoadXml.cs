/*
 * Reads a style XML file into a two-level table. Each element under the top-level "Control" node
 * names a style, usually a control type, and each of its child elements gives a property path and
 * its text value. Elements under "NotLoadedSyleWin" are instead collected into the static
 * NotLoadWin list of type names that CoreControlBase.SetControlStyle checks against its root
 * control. A load failure or missing structure returns an empty table rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;

namespace RalvoRix.CA03
{
    public class CoreLoadXml
    {
        /// <summary>
        /// Shared by all callers and cleared on each LoadXml call that gets past the checks on the
        /// Control node; an early return leaves the previous contents in place.
        /// </summary>
        public static ArrayList NotLoadWin = new ArrayList();

        /// <summary>
        /// 加载样式XML
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, object>> LoadXml(string xmlPath)
        {
            Dictionary<string, Dictionary<string, object>> nameValue = new Dictionary<string, Dictionary<string, object>>();

            //加载XML
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlPath);
            }
            catch(Exception ex)
            {
                CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
            }

            int intControlIndex = -1;

            //XML最少加载两个根路径样式
            if (doc.ChildNodes.Count < 2)
            {
                // A document with an XML declaration plus a root element has two child nodes. A
                // file with only its root element and no declaration or comments returns an empty
                // table here.
                return nameValue;
            }



            //这里类似解析了顺序进行依次加载,默认为0下标，如果第0个不是控制样式类则从第一个开始
            for (int i = 0; i < doc.ChildNodes.Count; i++)
            {
                XmlNode xnode = doc.ChildNodes[i];
                // Only the document's top-level nodes are searched, so "Control" must be the root
                // element; a Control element nested deeper is not found.
                if (xnode.Name == "Control")
                {
                    intControlIndex = i;
                    break;
                }
            }


            //判断控制样式下是否有有效数据
            if (intControlIndex==-1)
            {
                return nameValue;
            }

            if (doc.ChildNodes[intControlIndex].ChildNodes.Count == 0)
            {
                return nameValue;
            }

            //定义NotLoadWin清理数据
            NotLoadWin.Clear();

            foreach (XmlNode childNode in doc.ChildNodes[intControlIndex].ChildNodes)
            {
                if (childNode.ChildNodes.Count == 0)
                {
                    continue;
                }

                Dictionary<string, object> items = new Dictionary<string, object>();
                string styleType = childNode.Name;
                foreach (XmlNode itemNode in childNode.ChildNodes)
                {
                    string key = itemNode.Name;

                    //如果是NotLoadWin,则进行赋值
                    if (styleType == "NotLoadedSyleWin")
                    {
                        // Element names under NotLoadedSyleWin are stored without duplicates and
                        // compared with GetType().FullName in SetControlStyle.
                        if (!NotLoadWin.Contains(key))
                        {
                            NotLoadWin.Add(key);
                        }
                        continue;
                    }

                    //判断节点是否有子节点
                    if (itemNode.ChildNodes.Count == 0)
                    {
                        continue;
                    }
                    try
                    {
                        // Takes the first child node's Value, the text of an element such as
                        // <BackColor>240,249,198</BackColor>. If that child is an element, its
                        // Value is null and null is stored.
                        string value = itemNode.FirstChild.Value;
                        // A repeated property name under the same style throws here; the first
                        // value is kept and the duplicate is logged.
                        items.Add(key, value);
                    }
                    catch (Exception ex)
                    {
                        CoreWriteLogFileBase.WriteLog("添加项：" + key + "时" + ex.Message, "", "样式错误", LogInfoLevel.Error);
                    }
                }

                //角色类型下是否有属性
                try
                {
                    if (styleType != "NotLoadedSyleWin")
                    {
                        if (items.Count > 0)
                        {
                            // A style name that appears twice under Control throws on Add and is
                            // logged, so the first block wins.
                            nameValue.Add(styleType, items);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CoreWriteLogFileBase.WriteLog("添加项：" + styleType + "时" + ex.Message, "", "样式错误", LogInfoLevel.Error);
                }




            }



            return nameValue;
        }

        /// <summary>
        /// 默认方法
        /// </summary>
        public CoreLoadXml()
        {
        }
    }
}
