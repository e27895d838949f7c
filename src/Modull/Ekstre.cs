/*
 * Holds a logo path and a list of CariEkstre rows; the list is not created here, so it is null
 * until assigned.
 */
using System.Collections.Generic;

namespace DranoTor.Modull
{
    public class Ekstre
    {
        //Burası ekstre
        public string LogoYolu { get; set; }

        public List<CariEkstre> CariEkstreListesi { get; set; }
    }
}
