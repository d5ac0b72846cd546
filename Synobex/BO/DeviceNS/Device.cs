using System.Collections.Generic;

namespace Synobex.BO.DeviceNS
{
    /// <summary>
    /// A kiosk of the console (tbl_kiosk) as a device a business location can hold.
    /// </summary>
    public class Device
    {
        public int ID { get; internal set; }
        public string Name { get; internal set; }
        public string UnitName { get; internal set; }
        public string Project { get; internal set; }
    }

    public class DeviceCollection : List<Device>
    {
    }
}
