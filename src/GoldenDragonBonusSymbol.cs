
/// <summary>
/// A bonus-slot symbol with no behaviour beyond BaseSymbol.
/// </summary>
public class GoldenDragonBonusSymbol : BaseSymbol {
}
