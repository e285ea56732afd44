// Stands in for FarPoint.Win.Spread.Model.ReferenceStyle (FarPoint Spread for Windows Forms): how
// formulas name cells. The replacement evaluates no formulas; the style is kept.
namespace FarPoint.Win.Spread.Model
{
	public enum ReferenceStyle { A1, R1C1 }
}
