namespace CommonInterfacelib
{
    /// <summary>
    /// Aliases share values, so Peachtree equals PEACHTREE (1), FenriVexDesktop equals QBDT (2),
    /// and NotSeleced is -1.
    /// </summary>
    public enum SourceTypes
    {
        QBO,
        PEACHTREE,
        QBDT,
        FenriVexDesktop = QBDT,
        // Names used by the wizard for the same sources
        Peachtree = PEACHTREE, SELCT_QB_COMPANY = QBO, NotSeleced = -1
    }
}
