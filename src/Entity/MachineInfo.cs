/*
 * Groups a machine's ID and name with its two stations. Both StationInfo objects are created with
 * the instance, so they are not null unless a caller assigns null.
 */
namespace Zenrolor.Compressor.Entity
{
    /// <summary>
    /// 机台信息，一台机台带两个工位
    /// </summary>
    public class MachineInfo
    {
        public string MachineID { get; set; }

        public string MachineName { get; set; }

        /// <summary>
        /// 工位1
        /// </summary>
        public StationInfo StationOne { get; set; } = new StationInfo();

        /// <summary>
        /// 工位2
        /// </summary>
        public StationInfo StationTwo { get; set; } = new StationInfo();
    }
}
