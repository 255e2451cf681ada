/*
 * Lets every ready split bird generator try to produce an item in this step. Generators that
 * report CanGenerate are shuffled. Each one is then asked to generate, with settings that say
 * whether any current bird target accepts any colour. A short pause follows only if at least one
 * generator produced an item.
 */
using System.Collections;
using System.Linq;
using EventHandlers;
using UnityEngine;
using Zenject;
using Object = System.Object;

namespace Game
{
    public class BirdNewSplitGenerationMechanic : BaseMechanic
    {
        private readonly FieldRepository _field;
        private readonly ITaskController _taskController;

        public BirdNewSplitGenerationMechanic(
            FieldRepository field,
            ITaskController taskController)
        {
            _field = field;
            _taskController = taskController;
        }

        public override MechanicType MechanicType => MechanicType.BirdNewSplitGeneration;

        public override IEnumerator Execute ()
        {
            var hasGenerated = false;
            var generators = _field.GetAllGenerators<BirdNewSplitGenerator>(GeneratorType.BirdNewSplit);
            var availableGenerators = generators.Where(generator => generator.CanGenerate()).ToList();
            
            if (availableGenerators.Count > 0)
            {
                // Shuffling randomises the order in which the generators act in this step.
                availableGenerators.Shuffle();
                var currentTargets = _taskController.GetCurrentTargetsOfType<ColoredLevelTarget>(TaskType.Bird);
                
                // Computed once and shared by all generators in this pass.
                bool hasAnyColor = currentTargets.Any(target => target.Color == ItemColor.any);
                
                foreach (var generator in availableGenerators)
                {
                    var generatedItem = generator.TryToGenerate(new OwlNewSplitGenerationSettings(hasAnyColor));
                    // Every available generator still runs after the first success; the flag only
                    // records that one did.
                    if (generatedItem != null && !hasGenerated)
                    {
                        hasGenerated = true;
                    }
                }
            }

            if (hasGenerated)
            {
                yield return new UnityEngine.WaitForSeconds(0.5f);
            }

            WasCompleted = true;
        }
    }
}
