// Stand-in for the VehicleManager of a vehicle-physics package (EVP) that no registry serves:
// it only records the number of the vehicle to drive, sent as CurrentVehicle.
namespace EVP
{
    public class VehicleManager : UnityEngine.MonoBehaviour
    {
        public int currentVehicle;

        void CurrentVehicle(int vehicle)
        {
            currentVehicle = vehicle;
        }
    }
}
