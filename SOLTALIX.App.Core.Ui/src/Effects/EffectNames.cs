namespace SOLTALIX.App.Core.Ui.Effects
{
    /// <summary>
    /// A routing effect resolves to the platform effect exported as
    /// "{ResolutionGroupName}.{class name}", e.g. SOLTALIX.ShadowEffect.
    /// </summary>
    internal static class EffectNames
    {
        public const string ResolutionGroupName = "SOLTALIX";

        public static string Of(string effectName) => $"{ResolutionGroupName}.{effectName}";
    }
}
