// Stand-in for the Infragistics Win library: appearances, value lists and cell conditions.
// Conditions are kept and can be read back; they are not evaluated.
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Win.CalcEngine;

namespace Infragistics.Win
{
    public enum GradientStyle
    {
        Default,
        Vertical
    }

    public enum ConditionOperator
    {
        Default,
        GreaterThan
    }

    public enum LogicalOperator
    {
        Default,
        And,
        Or
    }

    /// <summary>
    /// A named set of colours.
    /// </summary>
    public class Appearance
    {
        public Appearance(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
    }

    /// <summary>
    /// A drop-down list: data values and the text shown for each.
    /// </summary>
    public class ValueList
    {
        public ValueList(string key)
        {
            Key = key;
            ValueListItems = new Dictionary<object, string>();
        }

        public string Key { get; private set; }
        public Dictionary<object, string> ValueListItems { get; private set; }
    }

    /// <summary>
    /// The value lists of a layout, by key.
    /// </summary>
    public class ValueListsCollection : Dictionary<string, ValueList>
    {
        public bool Exists(string key)
        {
            return ContainsKey(key);
        }

        public ValueList Add(string key)
        {
            ValueList valueList = new ValueList(key);
            Add(key, valueList);
            return valueList;
        }
    }

    public interface ICondition
    {
    }

    /// <summary>
    /// Compares a cell value with CompareValue by Operator.
    /// </summary>
    public class OperatorCondition : ICondition
    {
        public OperatorCondition(ConditionOperator conditionOperator, object compareValue)
        {
            Operator = conditionOperator;
            CompareValue = compareValue;
        }

        public ConditionOperator Operator { get; private set; }
        public object CompareValue { get; private set; }
    }

    /// <summary>
    /// A formula over the provider's values.
    /// </summary>
    public class FormulaCondition : ICondition
    {
        public FormulaCondition(IFormulaProvider formulaProvider, string formula)
        {
            FormulaProvider = formulaProvider;
            Formula = formula;
        }

        public IFormulaProvider FormulaProvider { get; private set; }
        public string Formula { get; private set; }
    }

    /// <summary>
    /// Conditions combined by CombineOperator.
    /// </summary>
    public class ConditionGroup : List<ICondition>, ICondition
    {
        public LogicalOperator CombineOperator { get; set; }
    }

    /// <summary>
    /// The appearance that a cell takes when its condition holds.
    /// </summary>
    public class ConditionValueAppearance : Dictionary<ICondition, Appearance>
    {
    }
}

namespace Infragistics.Win.CalcEngine
{
    /// <summary>
    /// An object whose values a formula can refer to.
    /// </summary>
    public interface IFormulaProvider
    {
    }
}

namespace Infragistics.Win.Layout
{
    public enum GridBagLayoutAllowSpanSizing
    {
        Default,
        None
    }

    public enum GridBagLayoutAllowMoving
    {
        Default,
        None
    }
}
