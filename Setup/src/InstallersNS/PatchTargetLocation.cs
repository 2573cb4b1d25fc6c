/*
 * Enumerates the places a patch target may be located, plus NotFound.
 */
using LocalStrNS;
using GlobalConstantsNS;
using InstalledMSIProductsNS;

namespace InstallersNS
{
  public enum PatchTargetLocation{NotFound, TargetPC, NormalCollection, PatchCollection};
}
