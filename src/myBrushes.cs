/*
 * Holds two brushes fetched once from application resources; a non-Brush entry gives null.
 */
using System.Windows.Media;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    public class myBrushes
    {
		public static Brush yes = Application.Current.Resources["mintGreen"] as Brush;
		public static Brush no = Application.Current.Resources["Burgundy2"] as Brush;



	
	}
}
