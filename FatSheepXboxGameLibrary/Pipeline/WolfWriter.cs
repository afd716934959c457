using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace FatSheepXboxGameLibrary.Pipeline
{
    /// <summary>
    /// Writes a wolf in the order Wolf.WolfReader reads it: start tile, patrol tile and delay.
    /// </summary>
    [ContentTypeWriter]
    public class WolfWriter : ContentTypeWriter<Wolf>
    {
        protected override void Write(ContentWriter output, Wolf value)
        {
            output.WriteObject(value.TilePos);
            output.WriteObject(value.PatrolPos);
            output.Write(value.PatrolDelay);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "FatSheepXboxGameLibrary.Wolf+WolfReader, FatSheepXboxGameLibrary";
        }
    }
}
