/*
 * Applies styles read from an XML file to a WinForms control tree by reflection, and adds
 * keyboard, double-click and delete behaviour to Infragistics grids. SetControlStyle loads the
 * style tables from CoreLoadXml into ControlStyle and, unless the root's full type name is in
 * CoreLoadXml.NotLoadWin, walks the tree through SetControl, which calls SetObjectPropertyValue
 * for each control. Values from the XML arrive as strings and go through ConvertObject and then
 * Convert.ChangeType before they are set. Dotted keys on Infragistics controls are followed
 * property by property in setPropertyPathValue. Failures are logged and skipped, so one bad entry
 * does not stop the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.CalcEngine;
using Infragistics.Win;
using System.Linq;
using RalvoRix.CA03;
using RalvoRix.CA04;
using System.Drawing;

/// <summary>
/// The instance keeps the style table from the most recent SetControlStyle call, and
/// SetObjectPropertyValue reads from whatever was loaded last.
/// </summary>
public class CoreControlBase : IBaseJob
{
    /// <summary>
    /// Maps a style name (a control type's short Name, "Default", or a type name with "CardView"
    /// appended) to property-name/value pairs. It starts empty, so SetObjectPropertyValue applies
    /// nothing before SetControlStyle has run.
    /// </summary>
    private Dictionary<string, Dictionary<string, object>> ControlStyle = new Dictionary<string, Dictionary<string, object>>();

    /// <summary>
    /// Backing field for privateQueue; the property stores and returns the same reference.
    /// </summary>
    Queue<string> _privateQueue;  
    /// <summary>  
    /// 私有队列  
    /// </summary>  
    public Queue<string> privateQueue   
    {  
        set   
        {  
            _privateQueue = value;  
        }  
        get   
        {  
            return _privateQueue;  
        }  
    }  


    /// <summary>
    /// 设置样式
    /// </summary>
    /// <param name="parentCtrl">控制父节点</param>
    public void SetControlStyle(Control parentCtrl,string xmlPath)
    {
        //加载XML
        ControlStyle = CoreLoadXml.LoadXml(xmlPath);

        //遍历窗体,判断当前控制是否包含控件样式
        if (!CoreLoadXml.NotLoadWin.Contains(parentCtrl.GetType().FullName))
        {
            // ControlStyle has already been replaced at this point even when the root is skipped.
            // The NotLoadWin test covers only this root: descendants reached through SetControl
            // are styled whatever their type.
            SetControl(parentCtrl);
        }
    }


    /// <summary>
    /// Depth-first, parent before children. Each step has its own try, so an exception while
    /// styling a control is logged and its children are still visited, and a failure in one child's
    /// subtree does not stop its siblings.
    /// </summary>
    private void SetControl(Control parentCtrl)
    {
        try
        {
            //设置控件
            SetObjectPropertyValue(parentCtrl);
           
        }
        catch (Exception ex)
        {
            CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
        }

        foreach (Control child in parentCtrl.Controls)
        {
            try
            {
                //递归遍历子集
                SetControl(child);
            }
            catch (Exception ex)
            {
                CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
            }



        }


    }

    //设置控件参数
    public void SetObjectPropertyValue(object obj)
    {


        //获取当前类型及类型的名称
        Type type = obj.GetType();
        // Lookups use the short type name, so two classes with the same Name in different
        // namespaces share one style entry.
        string typeName = type.Name;

        

        // Both tables start empty, so the branches below can test keys without null checks when
        // the XML has no entry for this type or no "Default" section.
        Dictionary<string, object> nameValueDefault = new Dictionary<string, object>();
        Dictionary<string, object> nameValue = new Dictionary<string, object>();

        //如果类型包含样式在取出
        if (ControlStyle.ContainsKey(typeName))
        {
            // Assigns the shared dictionary itself; nothing below writes to it.
            nameValue = ControlStyle[typeName];
        }

        //如果类型包含默认样式在取出
        if (ControlStyle.ContainsKey("Default"))
        {
            nameValueDefault = ControlStyle["Default"];
        }
       

        // Forms and UserControls derived from them get only "Default" values, and type-specific
        // entries are ignored here. A plain Form or UserControl instance is not a subclass of its
        // own type, so it falls through to the System.Windows.Forms branch instead.
        if (type.IsSubclassOf(typeof(Form)) || type.IsSubclassOf(typeof(UserControl)))
        {
            // Walks every public property and matches its name against the table keys, so only
            // top-level property names take effect here and dotted keys never match.
            foreach (PropertyInfo p in type.GetProperties())
            {
                if (nameValueDefault.ContainsKey(p.Name))
                {
                    try
                    {
                        object objValue = ConvertObject(p.PropertyType, nameValueDefault[p.Name]);
                        // ConvertObject turns the XML string into a Color, bool, int or enum
                        // value, and ChangeType handles the remaining IConvertible targets such as
                        // string. A type that neither can reach throws, and the catch logs it.
                        // Example: Default BackColor "240,249,198" sets the form's BackColor to
                        // RGB(240,249,198).
                        p.SetValue(obj, Convert.ChangeType(objValue, p.PropertyType, System.Globalization.CultureInfo.CurrentCulture), null);
                    }
                    catch (Exception ex)
                    {
                        CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
                    }
                }
              
            }
           

        }
        else if (type.Assembly.FullName.Contains("System.Windows.Forms"))
        {
            foreach (PropertyInfo p in type.GetProperties())
            {
                if (nameValueDefault.ContainsKey(p.Name))
                {
                    try
                    {
                        object objValue = ConvertObject(p.PropertyType, nameValueDefault[p.Name]);
                        p.SetValue(obj, Convert.ChangeType(objValue, p.PropertyType, System.Globalization.CultureInfo.CurrentCulture), null);
                    }
                    catch (Exception ex)
                    {
                        CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
                    }
                    
                   
                    
                }
                // The type-specific value is set after the default for the same property, so it
                // wins when both exist. Example: Default ForeColor=Black and Button
                // ForeColor=Color.Red leave a Button red.
                if (nameValue.ContainsKey(p.Name))
                {
                    try
                    {
                        object objValue = ConvertObject(p.PropertyType, nameValue[p.Name]);
                        p.SetValue(obj, Convert.ChangeType(objValue, p.PropertyType, System.Globalization.CultureInfo.CurrentCulture), null);
                    }
                    catch (Exception ex)
                    {
                        CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
                    }
                    
                }

            }

           
        }
        else if (type.Assembly.FullName.Contains("Infragistics2.Win"))
        {


            // A grid's style table can be swapped for a card-view variant, and grids that are not
            // in card view also get the handlers and band overrides from setUltraGridEvent.
            if (type.Name == "UltraGrid")
            {
                //grid匹配卡片模式处样式
                try
                {
                    UltraGrid ultraGrid = obj as UltraGrid;
                    bool iscardview = false;

                    // One band in card view is enough for the whole grid to be treated as card
                    // view.
                    for (int i = 0; i < ultraGrid.DisplayLayout.Bands.Count; i++)
                    {
                        if (ultraGrid.DisplayLayout.Bands[i].CardView)
                        {
                            iscardview = true;
                            break;
                        }
                    }

                    // Example: a grid whose second band has CardView set uses the
                    // "UltraGridCardView" table when the XML defines it, and otherwise still uses
                    // the "UltraGrid" table.
                    if (iscardview && ControlStyle.ContainsKey(typeName + "CardView"))
                    {
                        nameValue = ControlStyle[typeName + "CardView"];
                    }



                    foreach (KeyValuePair<String, object> pv in nameValue)
                    {
                        try
                        {
                            // Example: the key "DisplayLayout.Override.RowAppearance.BackColor"
                            // splits into four names. The first is resolved on the grid's type,
                            // and the rest are resolved by setPropertyPathValue starting at index
                            // 1.
                            string[] attributes = pv.Key.Split('.');

                            // GetProperty returns null for an unknown name. The exception that
                            // follows in setPropertyPathValue is caught below and logged with the
                            // key, so that entry is skipped and the loop continues.
                            PropertyInfo propertyInfo = type.GetProperty(attributes[0]);
                            setPropertyPathValue(obj, propertyInfo, attributes, 1, pv.Key, pv.Value, nameValue);

                        }
                        catch (Exception ex)
                        {
                            CoreWriteLogFileBase.WriteLog(pv.Key + " 设置失败--" + ex.Message, "", "样式错误", LogInfoLevel.Error);
                        }


                    }

                    // Card-view grids keep their default behaviour. Only list-style grids get the
                    // navigation handlers and band overrides.
                    if (!iscardview)
                    {
                        setUltraGridEvent(ultraGrid);
                    }
                    

                }
                catch (Exception ex)
                {
                    CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
                }

            }
            else
            {
                //其它控件
                foreach (KeyValuePair<String, object> pv in nameValue)
                {
                    try
                    {
                        string[] attributes = pv.Key.Split('.');

                        PropertyInfo propertyInfo = type.GetProperty(attributes[0]);
                        setPropertyPathValue(obj, propertyInfo, attributes, 1, pv.Key, pv.Value, nameValue);

                    }
                    catch (Exception ex)
                    {
                        CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
                    }


                }
            }






        }
    }



    /// <summary>
    /// Walks a dotted property path recursively. Each level reads the current property's value and
    /// resolves the next name on that property's declared type, until i reaches the path length;
    /// the last property is then set on the object reached. The value set is taken from nv[pkey];
    /// the callers shown pass the same entry as objValue. Example: for
    /// ["DisplayLayout","Appearance","BackColor"] the method reads grid.DisplayLayout, then its
    /// Appearance, then sets BackColor on that appearance.
    /// </summary>
    private void setPropertyPathValue(object obj, PropertyInfo propertyInfo, string[] attributes, int i, string pkey, object objValue, Dictionary<String, object> nv)
    {

        // For a single-name key the caller passes i=1, which equals the length, so the property is
        // set directly on the control.
        if (i == attributes.Length)
        {

            object newObjValue = ConvertObject(propertyInfo.PropertyType, nv[pkey]);
            propertyInfo.SetValue(obj, Convert.ChangeType(newObjValue, propertyInfo.PropertyType, System.Globalization.CultureInfo.CurrentCulture), null);

            return;
        }



        // The next name is resolved on the declared property type, not on the runtime type of the
        // value, so a property that exists only on a subclass is not found.
        PropertyInfo nextPropertyInfo = propertyInfo.PropertyType.GetProperty(attributes[i]);
        // The final assignment lands on the object read here, so each step before the last must
        // return a live object. A value-type step yields a boxed copy that is not written back.
        object propertyValue = propertyInfo.GetValue(obj, null);
        i++;


        setPropertyPathValue(propertyValue, nextPropertyInfo, attributes, i, pkey, objValue, nv);



    }

    //转换对象的类型以及取值
    private object ConvertObject(Type type, object objValue)
    {
        //判断使用的是什么类型的属性
        switch (type.FullName)
        {
            // Three forms are accepted: "Color.Red" keeps the part after the first dot,
            // "240,249,198" becomes RGB(240,249,198) with full alpha, and "Red" is looked up by
            // name. A name that FromName does not know yields a colour with zero ARGB rather than
            // an exception.
            case "System.Drawing.Color":
                Color colorTmp;

                //先判断颜色如何设置,使用三种样式 名称加点 或 RGB值(240, 249, 198) 或 纯颜色名称

                if (objValue.ToString().Contains('.'))
                {
                    // The dot test comes first, so a value containing both a dot and commas is
                    // read as a name.
                    string[] letter = objValue.ToString().Split('.');
                    colorTmp = Color.FromName(letter[1]);
                }
                else if (objValue.ToString().Contains(','))
                {
                    string[] rgb = objValue.ToString().Split(',');
                    // Fewer than three parts or a non-numeric part throws, and a component outside
                    // 0–255 makes FromArgb throw; the callers catch and log these.
                    colorTmp = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
                }
                else
                {
                    colorTmp = Color.FromName(objValue.ToString());
                }



                objValue = colorTmp;
                break;
            case "System.Boolean":
                // Accepts "true" or "false" in any letter case; a string such as "1" throws
                // FormatException.
                objValue = Convert.ToBoolean(objValue);
                break;
            case "System.Int32":
                // Parses with the current culture, and a non-numeric string throws.
                objValue = Convert.ToInt32(objValue);
                break;
            default:
                //判断是否是枚品属性
                if (type.IsEnum)
                {
                    
                    // Keeps only the text after the last dot, so "FormBorderStyle.FixedSingle" and
                    // "FixedSingle" parse to the same member. Enum.Parse is case-sensitive here
                    // and accepts a comma-separated list for flags enums.
                    string[] strResult = objValue.ToString().Split('.');
                    string strEnum = "";
                    if (strResult.Length == 1)
                    {
                        strEnum = strResult[0];
                    }
                    else
                    {
                        strEnum = strResult[strResult.Length - 1];
                    }
                    objValue = Enum.Parse(type, strEnum);
                }
                // Other types are returned unchanged as the XML string, and Convert.ChangeType in
                // the callers does the conversion.
                break;
        }

        

        return objValue;
    }



    /// <summary>
    /// Adds double-click expand and collapse, silent row deletion, arrow-key navigation, fixed
    /// row-layout sizing, and fixed colours for child bands. Each call adds another handler, so
    /// styling the same grid twice doubles the handlers.
    /// </summary>
    private void setUltraGridEvent(UltraGrid grid)
    {
        try
        {
            grid.DoubleClickCell +=new DoubleClickCellEventHandler(grid_DoubleClickCell);
        }
        catch (Exception ex)
        {
            CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
        }
        // If subscribing to BeforeRowsDeleted throws, KeyDown is not attached either, and the
        // failure is not logged.
        try
        {
            grid.BeforeRowsDeleted += new BeforeRowsDeletedEventHandler(grid_BeforeRowsDeleted);
            grid.KeyDown += new KeyEventHandler(grid_KeyDown);
        }catch{}


        try
        {
            //限制行布局的调整
            var b = grid.DisplayLayout.Bands.GetEnumerator();
            // Row-layout cell sizing, span sizing and column moving are turned off for each band
            // that exists now. Only horizontal label resizing stays allowed.
            while (b.MoveNext())
            {
                b.Current.Override.AllowRowLayoutCellSizing = RowLayoutSizing.None;
                b.Current.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
                b.Current.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.None;
                b.Current.Override.AllowRowLayoutLabelSizing = RowLayoutSizing.Horizontal;
                b.Current.Override.AllowRowLayoutLabelSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            }

        }
        catch
        { }


        // Only grids with exactly two or three bands get the child-band colours. Band 0 is left
        // alone, and a grid with four or more bands gets none.
        if (grid.DisplayLayout.Bands.Count == 2)
        {
            grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(233, 242, 199);
            grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(170, 184, 131);
            grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            grid.DisplayLayout.Bands[1].Override.RowSelectorAppearance.BackColor = Color.FromArgb(233, 242, 199);
            grid.DisplayLayout.Bands[1].Override.RowSelectorAppearance.BackColor2 = Color.FromArgb(170, 184, 131);
            grid.DisplayLayout.Bands[1].Override.RowSelectorAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            grid.DisplayLayout.Bands[1].Override.RowAppearance.BorderColor = Color.FromArgb(170, 184, 131);
        }
        else if (grid.DisplayLayout.Bands.Count == 3)
        {
            grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackColor = Color.FromArgb(233, 242, 199);
            grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackColor2 = Color.FromArgb(170, 184, 131);
            grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            grid.DisplayLayout.Bands[1].Override.RowSelectorAppearance.BackColor = Color.FromArgb(233, 242, 199);
            grid.DisplayLayout.Bands[1].Override.RowSelectorAppearance.BackColor2 = Color.FromArgb(170, 184, 131);
            grid.DisplayLayout.Bands[1].Override.RowSelectorAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            grid.DisplayLayout.Bands[1].Override.RowAppearance.BorderColor = Color.FromArgb(170, 184, 131);

            // Band 2 gets the same header, row-selector and border colours as band 1.
            grid.DisplayLayout.Bands[2].Override.HeaderAppearance.BackColor = Color.FromArgb(233, 242, 199);
            grid.DisplayLayout.Bands[2].Override.HeaderAppearance.BackColor2 = Color.FromArgb(170, 184, 131);
            grid.DisplayLayout.Bands[2].Override.HeaderAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            grid.DisplayLayout.Bands[2].Override.RowSelectorAppearance.BackColor = Color.FromArgb(233, 242, 199);
            grid.DisplayLayout.Bands[2].Override.RowSelectorAppearance.BackColor2 = Color.FromArgb(170, 184, 131);
            grid.DisplayLayout.Bands[2].Override.RowSelectorAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            grid.DisplayLayout.Bands[2].Override.RowAppearance.BorderColor = Color.FromArgb(170, 184, 131);
        }
    }

    /// <summary>
    /// 取得哈希表中最小的键值对Value
    /// </summary>
    /// <param name="iValue"></param>
    /// <param name="htbl"></param>
    /// <returns></returns>
    public bool GetHashtableMinKeyValue(Hashtable htbl, out Int32 iValue)
    {
        // Keys and values are both read through Convert.ToInt32, and iValue is 0 when false is
        // returned for an empty or null table. Example: {5:2, 3:7, 9:1} yields iValue 7, the value
        // under the smallest key 3.
        iValue = 0;
        if (htbl == null || htbl.Count == 0) return false;
        try
        {
            // Hashtable order is arbitrary, so the first key seen only seeds the running minimum.
            ArrayList li = new ArrayList(htbl.Keys);
            int i = 0;
            for (int j = 0; j < li.Count; j++)
            {
                if (j == 0)
                {
                    i = Convert.ToInt32(li[j]);
                    iValue = Convert.ToInt32(htbl[li[j]]);
                    continue;
                }
                if (Convert.ToInt32(li[j]) < i)
                {
                    i = Convert.ToInt32(li[j]);
                    iValue = Convert.ToInt32(htbl[li[j]]);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            // A non-numeric key or value is logged and reported as false, and iValue may already
            // hold a partial result.
            CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
            return false;
        }
    }
    /// <summary>
    /// 取得哈希表中最大的键值对Value
    /// </summary>
    /// <param name="iValue"></param>
    /// <param name="htbl"></param>
    /// <returns></returns>
    private bool GetHashtableMaxKeyValue(Hashtable htbl, out Int32 iValue)
    {
        // Mirror of GetHashtableMinKeyValue with the comparison reversed; grid_KeyDown uses it to
        // pick the nearest column to the left.
        iValue = 0;
        if (htbl == null || htbl.Count == 0) return false;
        try
        {
            ArrayList li = new ArrayList(htbl.Keys);
            int i = 0;
            for (int j = 0; j < li.Count; j++)
            {
                if (j == 0)
                {
                    i = Convert.ToInt32(li[j]);
                    iValue = Convert.ToInt32(htbl[li[j]]);
                    continue;
                }
                if (Convert.ToInt32(li[j]) > i)
                {
                    i = Convert.ToInt32(li[j]);
                    iValue = Convert.ToInt32(htbl[li[j]]);
                }
            }
            return true;
        }
        catch (Exception ex) 
        {
            CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
            return false;
        }
    }



    /// <summary>
    /// Moves the active cell one step with the arrow keys and enters edit mode. Left and right
    /// follow each column's row-layout OriginX rather than the column index.
    /// </summary>
    private void grid_KeyDown(object sender, KeyEventArgs e)
    {

        try
        {
            UltraGrid ultraGrid = (UltraGrid)sender;
            if (null != sender)
            {
                UltraGridCell cCell = ultraGrid.ActiveCell;
                if (null != cCell)
                {
                    bool isChanged = false;
                    // Row and column indexes are taken within the cell's own band. Rows are later
                    // looked up in the same collection (the root rows, or the sibling child rows
                    // under the same parent), so Up and Down never cross into another band or
                    // parent.
                    int introw = cCell.Row.Index;
                    int intcol = cCell.Column.Index;
                    if (e.KeyCode == Keys.Up)
                    {
                        introw--;
                        // Moving up from the first row leaves isChanged false, so nothing happens.
                        if (introw >= 0) { isChanged = true; }
                    }
                    else if (e.KeyCode == Keys.Down)
                    {
                        introw++;
                        if (0 == cCell.Band.Index)
                        {
                            if (introw <= ultraGrid.Rows.Count - 1)
                            {
                                isChanged = true;
                            }
                        }
                        else
                        {
                            // Child rows are bounded by the row count of this band under the same
                            // parent row, so Down stops at the last sibling.
                            if (introw <= cCell.Row.ParentRow.ChildBands[cCell.Band.Key].Rows.Count - 1)
                            {
                                isChanged = true;
                            }
                        }
                    }
                    else if (e.KeyCode == Keys.Left)
                    {
                        // Maps OriginX to column index for the visible, non-label-only columns
                        // left of the current one, keeping the first column found at each OriginX.
                        // The largest OriginX below the current one is the nearest column to the
                        // left. Example: with the current column at OriginX 4 and others at 0, 2
                        // and 6, the column at 2 is picked.
                        Hashtable ht = new Hashtable();
                        int iOX = cCell.Column.RowLayoutColumnInfo.OriginX;
                        for (int i = 0; i < cCell.Band.Columns.Count; i++)
                        {
                            if (cCell.Band.Columns[i].Hidden || cCell.Band.Columns[i].RowLayoutColumnInfo.LabelPosition == Infragistics.Win.UltraWinGrid.LabelPosition.LabelOnly) continue;
                            if (cCell.Band.Columns[i].RowLayoutColumnInfo.OriginX < iOX)
                            {
                                if (!ht.Contains(cCell.Band.Columns[i].RowLayoutColumnInfo.OriginX))
                                {
                                    ht.Add(cCell.Band.Columns[i].RowLayoutColumnInfo.OriginX, cCell.Band.Columns[i].Index);
                                }
                            }
                        }
                        // When no column lies to the left, the method returns false and sets
                        // intcol to 0, but isChanged stays false, so that value is not used.
                        if (GetHashtableMaxKeyValue(ht, out intcol))
                        {
                            isChanged = true;
                        }
                    }
                    else if (e.KeyCode == Keys.Right)
                    {
                        // Same scan to the right, where the smallest OriginX greater than the
                        // current one wins. Example: with the current column at 4 and others at 0,
                        // 6 and 8, the column at 6 is picked.
                        Hashtable ht = new Hashtable();
                        int iOX = cCell.Column.RowLayoutColumnInfo.OriginX;
                        for (int i = 0; i < cCell.Band.Columns.Count; i++)
                        {
                            if (cCell.Band.Columns[i].Hidden || cCell.Band.Columns[i].RowLayoutColumnInfo.LabelPosition == Infragistics.Win.UltraWinGrid.LabelPosition.LabelOnly) continue;
                            if (cCell.Band.Columns[i].RowLayoutColumnInfo.OriginX > iOX)
                            {
                                if (!ht.Contains(cCell.Band.Columns[i].RowLayoutColumnInfo.OriginX))
                                {
                                    ht.Add(cCell.Band.Columns[i].RowLayoutColumnInfo.OriginX, cCell.Band.Columns[i].Index);
                                }
                            }
                        }
                        if (GetHashtableMinKeyValue(ht, out intcol))
                        {
                            isChanged = true;
                        }
                    }
                    if (isChanged)
                    {
                        if (0 == cCell.Band.Index)
                        {
                            // ultraGrid.Rows holds the top-level rows, which matches the bound
                            // checked for Down in band 0.
                            ultraGrid.ActiveCell = ultraGrid.Rows[introw].Cells[intcol];
                        }
                        else
                        {
                            ultraGrid.ActiveCell = cCell.Row.ParentRow.ChildBands[cCell.Band.Key].Rows[introw].Cells[intcol];
                        }
                        // Edit mode is entered on the newly active cell, so the arrow keys move
                        // from editor to editor.
                        ultraGrid.PerformAction(UltraGridAction.EnterEditMode);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
        }
    }

    /// <summary>
    /// For a row with children, an expanded row collapses along with all its descendants, and a
    /// collapsed row expands along with all of them. Errors are swallowed without logging.
    /// </summary>
    private void grid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
    {
        //双击展开或折叠子行
        try
        {
            if (e.Cell.Row.HasChild())
            {
                if (e.Cell.Row.IsExpanded)
                {
                    e.Cell.Row.CollapseAll();
                }
                else
                {
                    e.Cell.Row.ExpandAll();
                }
            }
        }
        catch { }
    }

    private void grid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
    {
        // Turns off the grid's own delete confirmation, so deletion goes ahead without a prompt.
        e.DisplayPromptMsg = false;
    }

    /// <summary>
    /// Colours the cells of one column in the given band using the condition built in
    /// CreateConditionGroupConditionValueAppearance, and replaces any ValueBasedAppearance the
    /// column had. An unknown band index or column name throws inside the try and is logged,
    /// leaving the column unchanged.
    /// </summary>
    public void SetConditionValueAppearance(UltraGrid ultraGrid, int bandsIndex, string columnName,
       ConditionOperator conditionOperator, LogicalOperator logicalOp,
       object conditionValue1, object conditionValue2, 
       Color backColor, Color foreColor)
    {
        try
        {
            UltraGridColumn column = ultraGrid.DisplayLayout.Bands[bandsIndex].Columns[columnName];
            column.ValueBasedAppearance = this.CreateConditionGroupConditionValueAppearance(
                column,
                conditionOperator,
                logicalOp,
                conditionValue1,
                conditionValue2,
                backColor, foreColor);
        }
        catch (Exception ex)
        {
            CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
        }
    }

    /// <summary>
    /// Combines an operator test on conditionValue1 with a formula test comparing the cell's
    /// [ConditionValue] to conditionValue2, joined by logicalOp. Example: GreaterThan, 10, And and
    /// 20 give "&gt; 10" ANDed with the formula text "[ConditionValue] = 20". conditionValue2
    /// enters the formula through its ToString text. If building fails, the appearance object
    /// created first is still returned, holding whatever was added before the failure.
    /// </summary>
    private ConditionValueAppearance CreateConditionGroupConditionValueAppearance(IFormulaProvider formulaProvider,
       ConditionOperator conditionOperator, LogicalOperator logicalOp,
       object conditionValue1, object conditionValue2,
       Color backColor, Color foreColor)
    {



        ConditionValueAppearance cba = new ConditionValueAppearance();


        try
        {
            ConditionGroup conditionGroup = new ConditionGroup();

            OperatorCondition operatorCondition = new OperatorCondition(conditionOperator, conditionValue1);

            FormulaCondition formulaCondition = new FormulaCondition(formulaProvider, "[ConditionValue] = " + conditionValue2);

            conditionGroup.Add(operatorCondition);
            conditionGroup.Add(formulaCondition);
            conditionGroup.CombineOperator = logicalOp;

            // The constructor argument is the appearance's key, and every appearance built here
            // gets the same text.
            Infragistics.Win.Appearance app = new Infragistics.Win.Appearance("Between -5 and +3");
            app.BackColor = backColor;
            app.ForeColor = foreColor;

            cba.Add(conditionGroup, app);
        }
        catch (Exception ex)
        {
            CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
        }
        return cba;
    }


    /// <summary>
    /// 设置下拉菜单数据
    /// </summary>
    /// <param name="gridValueLists"></param>
    /// <param name="columnName"></param>
    /// <param name="value"></param>
    public void setValuelist(UltraGrid gridValueLists, string columnName, Dictionary<string, string> value)
    {
        // The value list is named after the column and created once. If a list with that name
        // already exists, nothing happens, so a later call with different items does not update
        // it. Each dictionary key becomes an item's data value and each dictionary value its
        // display text. Only the band 0 column of that name is switched to a drop-down list.
        if (!gridValueLists.DisplayLayout.ValueLists.Exists(columnName))
        {
            try
            {
                Infragistics.Win.ValueList dropDownItems = gridValueLists.DisplayLayout.ValueLists.Add(columnName);

                foreach (KeyValuePair<string, string> pair in value)
                {
                    dropDownItems.ValueListItems.Add(pair.Key, pair.Value);
                }
                //设置该列使用上面的ValueList
                gridValueLists.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                gridValueLists.DisplayLayout.Bands[0].Columns[columnName].ValueList = gridValueLists.DisplayLayout.ValueLists[columnName];

            }
            catch (Exception ex)
            {
                CoreWriteLogFileBase.WriteLog(ex.Message, "", "样式错误", LogInfoLevel.Error);
            }
        }
    }
}
