namespace SpecialOrders_Calnetec.Models.Common
{
    public static class Code
    {
        /// <summary>
        /// Kind of speed scan: a standard order, or an order added to a waiting list.
        /// </summary>
        public enum SpeedScanTypes
        {
            Standard,
            WaitingList
        }
    }
}
