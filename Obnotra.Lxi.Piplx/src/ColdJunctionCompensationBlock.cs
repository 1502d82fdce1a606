namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The cold-junction compensation block of a programmable voltage source used as a
    /// thermocouple simulator.
    /// </summary>
    public sealed class ColdJunctionCompensationBlock : SubunitExtension<ProgrammableVoltageSource>
    {
        internal ColdJunctionCompensationBlock(ProgrammableVoltageSource subunit)
            : base(subunit)
        {
        }
    }
}
