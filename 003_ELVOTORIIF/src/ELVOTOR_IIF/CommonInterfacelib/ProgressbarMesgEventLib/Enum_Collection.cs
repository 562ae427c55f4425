namespace CommonInterfacelib
{
    public enum SourceTypes
    {
        QBO,
        PEACHTREE,
        QBDT
    }
}
