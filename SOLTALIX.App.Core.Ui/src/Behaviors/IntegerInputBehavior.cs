namespace SOLTALIX.App.Core.Ui.Behaviors
{
    /// <summary>
    /// Accepts whole numbers only.
    /// </summary>
    public class IntegerInputBehavior : NumericInputBehavior
    {
        protected override string NumberPattern => @"\d*";
    }
}
