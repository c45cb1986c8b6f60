/// <summary>
/// Registers the launch monitor's serial to a customer with the web service.
/// </summary>
public class Registration
{
    private static readonly Registration _instance = new Registration();

    public static Registration instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Answers UIRegistration.RegisterDeviceDone, or RegisterDeviceDoneTryAgain when the service
    /// cannot be reached.
    /// </summary>
    public void RegisterSkytrack(string esn, int customerId)
    {
        WebServiceClient.Get("device/register", delegate(string answer, string error)
        {
            UIRegistration ui = UIRegistration.Instance();
            if (ui == null)
            {
                return;
            }
            if (error != null)
            {
                ui.RegisterDeviceDoneTryAgain("Could not reach the server. " + error);
            }
            else if (answer.Trim().StartsWith("ERROR:"))
            {
                ui.RegisterDeviceDone(false, answer.Trim().Substring(6));
            }
            else
            {
                ui.RegisterDeviceDone(true, "Device registered");
            }
        }, "serial", esn, "customerId", customerId.ToString());
    }
}
