/*
 * Builds, on construction, one ThemeEnumModel for every ThemeEnum member and describes each by its
 * member name.
 */
using System;
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models {
	public class ThemeEnumViewModel {
        public List<ThemeEnumModel> ThemeList { get; set; }
        public ThemeEnumViewModel() {
            ThemeList = GetEnumList<ThemeEnum>();
        }
        private List<ThemeEnumModel> GetEnumList<T>() where T : Enum {
            List<ThemeEnumModel> enumList = new List<ThemeEnumModel>();
            // Enum.GetValues returns members sorted by value, so the list follows numeric order
            // rather than declaration order.
            foreach (var enumValue in Enum.GetValues(typeof(T))) {
                enumList.Add(new ThemeEnumModel { Value = (ThemeEnum)enumValue, Description = enumValue.ToString() });
            }
            return enumList;
        }
    }

}
