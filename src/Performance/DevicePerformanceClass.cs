namespace Performance
{
    public enum DevicePerformanceClass { Low, Medium, High }
}
