/*
 * Asks the bird generator base to generate once per step and waits half a second only if it
 * reports that something was generated.
 */
using System.Collections;

namespace Game
{
    public class OwlNewGenerationMechanic : BaseMechanic
    {
        private readonly FieldRepository _field;

        public OwlNewGenerationMechanic(FieldRepository field)
        {
            _field = field;
        }

        public override MechanicType MechanicType => MechanicType.BirdNewGeneration;

        public override IEnumerator Execute()
        {
            var generatorBase = _field.GetGeneratorBase<BirdNewGeneratorBase>(GeneratorType.BirdNew);
            var haveGenerated = generatorBase.Generate();

            if (haveGenerated)
            {
                yield return new UnityEngine.WaitForSeconds(0.5f);
            }

            WasCompleted = true;
        }
    }
}
