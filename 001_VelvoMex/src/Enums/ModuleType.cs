/*
 * Module codes as a nested enum whose values run from PAs = 0 in declared order.
 */
namespace VelvoMex.Enums
{
    public class ModuleType
    {
        public enum ModuleTypeInt { PAs, NHSQM, TTSK, TCQH, DGHS, TCHS, DGCB, LSGDHS, NHSQMBC, DKDVDV, TTHC, VBPL, DGHLTK, LSGDHSTK }
    }
}
