/*
 * Identifies a connected camera from its USB product string and records the device, the detected
 * model, the name and an internal id. The constructor reads the product string, DetectCamera maps
 * it to a CameraType, and a device that is not recognised surfaces as the nested UnknownDevice
 * exception.
 */
using System;
using LibUsbDotNet;
using LibUsbDotNet.Info;
using System.Collections.Generic;
using Mars.quariVia.Core;

namespace Mars.quariVia.Ps.Camera
{
    public class CameraInfo : CameraInfoBase
    {
        /// <summary>
        /// Both properties have private setters, so only the constructor assigns them, and only
        /// after detection succeeds.
        /// </summary>
        public UsbDevice Device { get; private set; }
        public CameraType CameraType { get; private set; }

        /// <summary>
        /// First requires "Canon PowerShot" in the name, then returns the model for the first
        /// listed substring found. The match is case-sensitive, so "Canon PowerShot A2200" gives
        /// A2200, and a name whose model appears only in lowercase throws.
        /// </summary>
        private static CameraType DetectCamera(string name)
        {
            bool isCanon = name.Contains("Canon PowerShot");
            if (!isCanon) throw new UnknownDevice();

            if(name.Contains("A495"))       { return CameraType.A495;   }
            if(name.Contains("SX130"))      { return CameraType.SX130;  }
            if(name.Contains("A800"))       { return CameraType.A800;   }   
            if(name.Contains("SX150"))      { return CameraType.SX150;  }
            if(name.Contains("A2200"))      { return CameraType.A2200;  }
            if(name.Contains("SX40HS"))     { return CameraType.SX40;   } 
            if(name.Contains("A810"))       { return CameraType.A810;   } 
            if(name.Contains("A4000"))      { return CameraType.A4000;  } 
            if(name.Contains("SX160"))      { return CameraType.SX160;  }                                               
            if(name.Contains("SX500"))      { return CameraType.SX500;  }
            if(name.Contains("A1400"))      { return CameraType.A1400;  }
            if(name.Contains("SX170"))      { return CameraType.SX170;  }
            if(name.Contains("SX510"))      { return CameraType.SX510;  }
            if(name.Contains("G15"))        { return CameraType.G15;    }
            if(name.Contains("IXUS145"))    { return CameraType.IXUS145;}
            if(name.Contains("SX400IS"))    { return CameraType.SX400;  }            
            if(name.Contains("SX520"))      { return CameraType.SX520;  }
            if(name.Contains("IXUS160"))    { return CameraType.IXUS160;}  
            if(name.Contains("SX410IS"))    { return CameraType.SX410;  }
            if(name.Contains("IXUS170"))    { return CameraType.IXUS170;}
            throw new UnknownDevice();
        }

        #region Constructions
        /// <summary>
        /// A KeyNotFoundException raised while reading the product string or detecting the model is
        /// rethrown as UnknownDevice, so callers handle a single exception type.
        /// </summary>
        public CameraInfo(UsbDevice device, string internalName)
        {
            string name;
            try
            {
                name = device.Info.ProductString;
                CameraType = DetectCamera(name);
                Device = device;
            }
            catch(KeyNotFoundException)
            {
                throw new UnknownDevice();
            }
            Name = name;
            ID = internalName;
        }
        #endregion

        /// <summary>
        /// Carries no message or data; the exception type alone signals that the device was not
        /// recognised.
        /// </summary>
        public class UnknownDevice : Exception { }
    }
}
