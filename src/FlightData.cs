/*
 * Holds one lazily created, shared RIPEHelperState that keeps the speed, flight and spin values
 * copied from a newer state, for any caller to read back through getOldData.
 */
using DalviRel.Security;

public class FlightData
{

    private static FlightData instance;
    private RIPEHelperState oldData;

    /// <summary>
    /// The private constructor leaves Instance as the only way to get an object, which it creates
    /// on first access and returns thereafter.
    /// </summary>
    private FlightData() { }
    
    public static FlightData Instance
    {
        get 
        { 
            if (instance == null) 
            { 
                instance = new FlightData(); 
            } 
            return instance; 
        }
    }

    public RIPEHelperState getOldData()
    {
        return oldData;
    }

    /// <summary>
    /// Copies nine fields from newerData into oldData: three speed, two flight and four spin
    /// values. Every other field of oldData, including the position values, keeps whatever it held
    /// before.
    /// </summary>
    public void SetOldData(RIPEHelperState newerData)
    {
        // Take the non-position params and store them:
        oldData.speedParams_launchAngle = newerData.speedParams_launchAngle;
        oldData.speedParams_horizontalAngle = newerData.speedParams_horizontalAngle;
        oldData.speedParams_totalSpeed = newerData.speedParams_totalSpeed;

        oldData.flightParams_carry = newerData.flightParams_carry;
        oldData.flightParams_maxHeight = newerData.flightParams_maxHeight;

        oldData.spinParams_backSpin = newerData.spinParams_backSpin;
        oldData.spinParams_sideSpin = newerData.spinParams_sideSpin;
        oldData.spinParams_spinAxis = newerData.spinParams_spinAxis;
        oldData.spinParams_totalSpin = newerData.spinParams_totalSpin;
    }
}
