/*
 * Enums naming vehicle types, sensor sides and cast shapes.
 */
namespace ParkingGame.Starter
{
    public enum VehicleType { Car, Van, Truck }

    public enum SensorType { Front, Rear }

    public enum CastType { Ray, Sphere, Box }
}
