namespace CommonInterfacelib
{
    public enum SourceTypes
    {
        QBO,
        PEACHTREE,
        QBDT,
        FenriVexDesktop = QBDT
    }
}
