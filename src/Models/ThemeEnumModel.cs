/*
 * Pairs a ThemeEnum value with its display description.
 */
namespace SpecialOrders_Calnetec.Models {
	public class ThemeEnumModel {
		public ThemeEnum Value { get; set; }
		public string Description { get; set; }
	}
}
