/*
 * Values are set explicitly from 1 to 7, so the default, 0, matches no named member.
 */
namespace DranoTor.Enums
{
    public enum PazarYeriEnum
    {
        Penta = 1,
        Gunes = 2,
        Index = 3,
        Arena = 4,
        Cozum = 5,
        UcS = 6,
        Perkotek = 7
    }
}
