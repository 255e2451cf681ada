/*
 * Drives the match-3 turn loop: clicks and drags build a two-item selection, adjacent items are
 * swapped, and the result decides what follows. A swap that forms no combination is swapped back.
 * One that does starts a cycle of destroying combinations, letting items fall or generate, and
 * searching again until the field settles. Once settled, the game is won, field mechanics run, the
 * board is mixed or cleared when no move exists, or a hint, tutorial step or buy-moves window
 * follows. Every stage continues through callbacks from coroutines and the move controller, so the
 * selection and counter fields must stay consistent across those calls.
 */
using System;
using System.Collections.Generic;
using Enums;
using EventHandlers.GameEventHandlers;
using Events.GameEvents;
using Services;
using System.Linq;
using Controllers;
using Windows;
using Zenject;
using Domain;

namespace Game
{
	public class FieldController : IInitializable, IDisposable
	{
		/// <summary>
		/// Delay passed to every StartHint call in this class.
		/// </summary>
		private const float SecondsBeforeHint = 4f;
		/// <summary>
		/// Combo sounds are the SoundType values from FirstComboSoundIndex to FirstComboSoundIndex
		/// + ComboSoundsCount - 1, that is 7 to 12.
		/// </summary>
		private const int ComboSoundsCount = 6;
		private const int FirstComboSoundIndex = 7;

		private readonly GameView _view;
		private readonly IItemsMoveController _itemsMoveController;
		private readonly SceneParamsRepository _sceneParamsRepository;
		private readonly IWindowsController _windowsController;
		private readonly FieldRepository _fieldRepository;
		private readonly ICombinationsController _combinationsController;
		private readonly IItemsDestroyController _itemsDestroyController;
		private readonly IItemsFactory _itemsFactory;
		private readonly FieldGenerator _fieldGenerator;
		private readonly IMechanicsController _mechanicsController;
		private readonly IBonusesController _bonusesController;
		private readonly IMixFieldController _mixFieldController;
		private readonly IMovesFinder _movesFinder;
		private readonly HintController _hintController;
		private readonly ITaskController _taskController;
		private readonly IMovesToScoreController _movesToScoreController;
		private readonly ITutorialsController _tutorialsController;
		private readonly IMovesController _movesController;
		private readonly GameController _gameController;
		private readonly InputController _inputController;
		private readonly IItemsGenerator _itemsGenerator;
		private readonly ITaskModel _taskModel;

		private GameParams _gameParams;
		/// <summary>
		/// Holds the pending selection; Swap overwrites both selection fields with the swapped pair
		/// so OnFirstSwapEnded can check or undo it.
		/// </summary>
		private BaseItem _firstSelectedItem;
		private BaseItem _secondSelectedItem;
		/// <summary>
		/// Combinations destroyed in the current chain; picks the combo sound and resets only when
		/// a playable move is found.
		/// </summary>
		private int _destroyedCombosCount;
		/// <summary>
		/// Mix attempts since the last playable move, compared against MIXING_MAX_COUNT before the
		/// clear-field offer or a loss.
		/// </summary>
		private int _mixingCount;
		private PhrasesController _phraseController;

		public FieldController(GameView view, IItemsMoveController itemsMoveController, SceneParamsRepository sceneParamsRepository, IWindowsController windowsController,
							   IAnalyticsController analyticsController, FieldRepository fieldRepository,
							   ICombinationsController combinationsController, IItemsDestroyController itemsDestroyController, IItemsFactory itemsFactory,
							   FieldGenerator fieldGenerator, IMechanicsController mechanicsController, IBonusesController bonusesController,
							   IMixFieldController mixFieldController, IMovesFinder movesFinder, HintController hintController, ITaskController taskController,
							   IMovesToScoreController movesToScoreController, ITutorialsController tutorialsController, IMovesController movesController,
							   GameController gameController, PhrasesController phrasesController, InputController inputController, IItemsGenerator itemsGenerator,
							   ITaskModel taskModel)
		{
			_view = view;
			_itemsMoveController = itemsMoveController;
			_sceneParamsRepository = sceneParamsRepository;
			_windowsController = windowsController;
			_fieldRepository = fieldRepository;
			_combinationsController = combinationsController;
			_itemsDestroyController = itemsDestroyController;
			_itemsFactory = itemsFactory;
			_fieldGenerator = fieldGenerator;
			_mechanicsController = mechanicsController;
			_bonusesController = bonusesController;
			_mixFieldController = mixFieldController;
			_movesFinder = movesFinder;
			_hintController = hintController;
			_taskController = taskController;
			_movesToScoreController = movesToScoreController;
			_tutorialsController = tutorialsController;
			_movesController = movesController;
			_gameController = gameController;
			_phraseController = phrasesController;
			_inputController = inputController;
			_itemsGenerator = itemsGenerator;
			_taskModel = taskModel;
		}

		public void Initialize()
		{
			// These four handlers are registered here and removed in Dispose, so both lists must
			// stay in step.
			EventSubscriptions.Add<SelectableItemClickHandler>();
			EventSubscriptions.Add<SelectTargetableItemWhenClicked>();
			EventSubscriptions.Add<PlaySoundForSuperItemDestroy>();
			EventSubscriptions.Add<SuperateHandler>();

			_gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
		}

		public void Dispose()
		{
			EventSubscriptions.Remove<SelectableItemClickHandler>();
			EventSubscriptions.Remove<SelectTargetableItemWhenClicked>();
			EventSubscriptions.Remove<PlaySoundForSuperItemDestroy>();
			EventSubscriptions.Remove<SuperateHandler>();
		}

		/// <summary>
		/// Ignored while input is locked, a bonus is selected or the cell is covered. The first
		/// click selects and stops the hint; clicking the same item deselects and restarts it; an
		/// adjacent item triggers a swap; any other item takes over the selection.
		/// </summary>
		public void ItemClick(BaseItem item)
		{
			if (!_inputController.IsControlAvailable)
				return;
			if (_bonusesController.IsBonusSelected)
				return;
			if (_fieldRepository.GetCell(item.Coords.I, item.Coords.J).IsUnderBlockers())
				return;

			if (_firstSelectedItem == null)
			{
				_firstSelectedItem = item;
				item.GetSelectableProperty().Select(true);
				_hintController.StopHint();
			}
			else
			{
				if (_firstSelectedItem == item)
				{
					_firstSelectedItem = null;
					item.GetSelectableProperty().Select(false);
					_hintController.StartHint(SecondsBeforeHint, false);
					return;
				}

				if (IsSwapableItems(item, _firstSelectedItem))
				{
					_firstSelectedItem.GetSelectableProperty().Select(false);
					// Swap gets the clicked item first, so afterwards _firstSelectedItem is the
					// clicked item and _secondSelectedItem the earlier selection.
					Swap(item, _firstSelectedItem, OnFirstSwapEnded);
				}
				else
				{
					_firstSelectedItem.GetSelectableProperty().Select(false);
					_firstSelectedItem = item;
					item.GetSelectableProperty().Select(true);
				}
			}
		}

		public void UnselectItem()
		{
			if (_firstSelectedItem == null)
				return;

			_firstSelectedItem.GetSelectableProperty().Select(false);
			_firstSelectedItem = null;
		}

		/// <summary>
		/// Handles dragging onto an item: a non-adjacent target takes over the selection without
		/// being highlighted, while an adjacent one is passed on as a second click and so swaps.
		/// </summary>
		public void ItemEnter(BaseItem item)
		{
			if (!_inputController.IsControlAvailable)
				return;
			if (_bonusesController.IsBonusSelected)
				return;
			if (_fieldRepository.GetCell(item.Coords.I, item.Coords.J).IsUnderBlockers())
				return;
			if (_firstSelectedItem == null || _firstSelectedItem == item)
				return;

			if (!IsSwapableItems(_firstSelectedItem, item))
			{
				_firstSelectedItem.GetSelectableProperty().Select(false);
				_firstSelectedItem = item;
				return;
			}

			ItemClick(item);
		}

		public void TargetableItemClick(BaseItem item)
		{
			if (!_inputController.IsControlAvailable)
				return;

			// The reverse of ItemClick: bonus clicks only work while a bonus is selected, and once
			// the bonus finishes the cascade restarts.
			if (!_bonusesController.IsBonusSelected)
				return;

			_bonusesController.UseBonusOnItem(item, OnBonusUsingFinished);
		}

		/// <summary>
		/// Entry point of the cascade: existing combinations are destroyed, or items fall if there
		/// are none; both paths end in OnMoveFinished.
		/// </summary>
		public void FindCombinationsOrMoveItems()
		{
			CombinationsContainer existingCombinations = _combinationsController.FindCombinations();

			if (existingCombinations.IsEmpty())
			{
				MoveItems(OnMoveFinished);
			}
			else
			{
				_view.StartCoroutine(_itemsDestroyController.Destroy(existingCombinations, OnCombinationsDestroyed));
			}
		}

		private void OnMechanicFinished()
		{
			FindCombinationsOrMoveItems();
		}

		private void OnBonusUsingFinished()
		{
			FindCombinationsOrMoveItems();
		}

		private void OnMixingFinished()
		{
			FindCombinationsOrMoveItems();
		}

		private void OnFirstSwapEnded()
		{
			// Both selection fields were set by Swap, so only the swapped pair is checked.
			CombinationsContainer combinationsFind = _combinationsController.FindCombinationsAfterSwap(_firstSelectedItem, _secondSelectedItem);

			if (combinationsFind.IsEmpty())
			{
				SoundController.Play(SoundType.g_item_move_fail);
				// Swapping back with the arguments reversed returns both cells and items to their
				// pre-swap places before OnSecondSwapEnded clears the selection.
				Swap(_secondSelectedItem, _firstSelectedItem, OnSecondSwapEnded);
			}
			else
			{
				IncreaseAndPlayComboSound();

				ResetSelectedItems();
				// Mechanics reset and PlayerMadeCombination fire only for a player swap, not for
				// combinations found later in the cascade.
				_mechanicsController.ResetMechanics();

				EventPublisher.Publish(new PlayerMadeCombination());

				_view.StartCoroutine(_itemsDestroyController.Destroy(combinationsFind, OnCombinationsDestroyed));
			}
		}

		private void OnCombinationsDestroyed()
		{
			MoveItems(OnMoveFinished);
		}

		/// <summary>
		/// Settles the field model before any animation. Straight falls and generation repeat until
		/// nothing new is generated, then a single diagonal slide is tried, and the loop repeats if
		/// one happened. Cell contents change at once; the queued moves are animated together by
		/// StartMove, which reports whether anything moved.
		/// </summary>
		private void MoveItems(Action<bool> onMoveFinished)
		{
			_itemsGenerator.ResetColumnHeights();
			
			bool wasMovedOrGenerated = false;
			while (true)
			{

				bool wasMovedDown = false;
				bool wasGenerated = false;

				wasMovedDown = MoveDown();
				wasMovedOrGenerated = wasMovedOrGenerated || wasMovedDown;

				wasGenerated = _itemsGenerator.GenerateItems();
				wasMovedOrGenerated = wasMovedOrGenerated || wasGenerated;

				// After generation, straight falls are retried before any diagonal slide, so drops
				// take precedence.
				if (wasGenerated)
					continue;

				bool wasMovedDiagonally = MoveDiag();
				wasMovedOrGenerated = wasMovedOrGenerated || wasMovedDiagonally;

				if (!wasMovedDiagonally)
					break;
			}
			
			// The lambda reads wasMovedOrGenerated after the loop, so the callback gets its final
			// value.
			_itemsMoveController.StartMove(()=> onMoveFinished(wasMovedOrGenerated), MovingType.Move);
		}

		private void OnMoveFinished(bool wasMoved)
		{
			
			// A pass that moved something can leave new gaps, so MoveItems repeats until a pass
			// changes nothing.
			if(wasMoved)
			{
				SoundController.Play(SoundType.g_item_fall);
				MoveItems(OnMoveFinished);
			}
			else
			{

				// Only a settled field is searched for new combinations; a cascade combo raises
				// the combo sound and destroys again.
				CombinationsContainer combinationsFind = _combinationsController.FindCombinations();

				if(combinationsFind.IsEmpty())
				{
					// On a win, remaining super items are destroyed first and loop back here
					// through OnCombinationsDestroyed; only when none remain are leftover moves
					// turned into points before WinGame.
					if(_taskModel.IsWin)
					{
						CombinationsContainer superCombinationCheck = _combinationsController.FindSuperItems();
						
						if(!superCombinationCheck.IsEmpty())
							_view.StartCoroutine(_itemsDestroyController.Destroy(superCombinationCheck, OnCombinationsDestroyed));
						else
							_movesToScoreController.AddPointsForMoves(_taskController.WinGame);
					}
					else if(!_mechanicsController.WasAllMechanicsCompleted())
					{
						_view.StartCoroutine(_mechanicsController.ExecuteMechanics(OnMechanicFinished));
					}
					else
					{
						List<BaseItem> possibleMoveElements = _movesFinder.GetFirstPossibleMove();
						if(possibleMoveElements == null)
						{
							// With MIXING_MAX_COUNT of 3, for example, the first mix opens the
							// mixer info window, the second and third mix at once, and a fourth
							// dead field goes to the clear-field offer or a loss.
							if(_mixingCount < Constants.MIXING_MAX_COUNT)
							{
								_mixingCount++;
								if(_mixingCount == 1)
									_windowsController.OpenWindow(WindowType.Info, new InfoWindowParams(InfoWindowType.Mixer, OnMixingWindowClosed));
								else
									OnMixingWindowClosed();
							}
							else
							{
								bool isClearFieldWindowOpened = ShowClearFieldWindow();
								if (!isClearFieldWindowOpened)
									_taskController.LoseGame(LevelDefeatCallReason.FromLose);
							}
						}
						else
						{
							// Counters reset only once a playable move exists, so the combo and
							// mix counts span a whole chain.
							_destroyedCombosCount = 0;
							_mixingCount = 0;

							// With one move left OneMoveLeft is published as well; with none, the
							// buy-moves window opens instead of a hint or tutorial step.
							if (_movesController.RemainingMoves > 0)
							{
								if (_movesController.RemainingMoves == 1)
								{
									EventPublisher.Publish(new OneMoveLeft());
								}

								if (_tutorialsController.IsTutorial)
								{
									_tutorialsController.ShowNextStep();
								}
								else
								{
									_hintController.StartHint(possibleMoveElements, SecondsBeforeHint, false);
								}
							}
							else
							{
								_windowsController.OpenWindow(WindowType.BuyMoves, null);
							}
						}
					}
				}
				else
				{
					IncreaseAndPlayComboSound();

					_view.StartCoroutine(_itemsDestroyController.Destroy(combinationsFind, OnCombinationsDestroyed));
				}
			}
		}

		/// <summary>
		/// Drops each movable, unblocked item straight down in one jump, scanning rows from the
		/// bottom so lower items land first.
		/// </summary>
		private bool MoveDown()
		{
			bool wasMove = false;
			// снизу вверх 
			for(int j=8;j>=0;j--)
			{
				for(int i=0;i<Constants.FIELD_SIZE;i++)
				{
                    var cell = _fieldRepository.Cells[i, j];
					
					if(cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
						continue;
					

					MoveInfo item = new MoveInfo(cell.Item);

					int newJ = j;
					// Scanning downward, an empty cell becomes the new target, holes and movable
					// items are passed over, and a blocked or immovable item stops the search.
					// Example: item at j=3, empty at 4, hole at 5, empty at 6, wall at 7, gives
					// newJ=6.
					for(int k = j+1;k<Constants.FIELD_SIZE;k++)
					{
						var cellK = _fieldRepository.Cells[i, k];

						if(cellK.Item == null)
						{
							newJ = k;
							continue;
						}

						if(cellK.Item.ItemType == ItemType.Hole)
						{
							continue;
						}

						if(cellK.IsUnderBlockers() || !cellK.Item.HasProperty(ItemProperty.Movable))
						{
							break;
						}
					}

					//были перемещения
					if(newJ !=j)
					{
						ItemCoords coords = new ItemCoords(i, newJ);
						// The destination goes into the item's Positions; the cells change now and
						// the animation is queued for StartMove.
						item.Positions.Add(coords);
						_fieldRepository.Cells[i,newJ].Item = _fieldRepository.Cells[i,j].Item;
						_fieldRepository.Cells[i,j].Item = null;
						_itemsMoveController.AddItemToQueue(item);
						wasMove = true;
					}
				}
			}

			return wasMove;
		}

		// анимация квадрат-квадрат
        bool MoveDiag()
        {
            // Scans from the top row and returns after the first diagonal slide, so MoveItems can
            // redo straight falls before trying another; lower-right is tried before lower-left.
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                for (int i = 0; i < Constants.FIELD_SIZE; i++)
                {
                    var cell = _fieldRepository.Cells[i, j];
					
					if(cell.Item == null )
						continue;
					if(cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
						continue;
					
					int newJ = j + 1;
					//пробуем справа внизу
					if (_fieldRepository.IsCorrectCoord(newJ))
					{
						int newI = i + 1;
						if (_fieldRepository.IsCorrectCoord(newI))
						{
						    if(CheckDiag(cell,i,j,newI,newJ))
								return true;
						}
					}
					//пробуем слева внизу
					if (_fieldRepository.IsCorrectCoord(newJ))
					{
						int newI = i - 1;
						if (_fieldRepository.IsCorrectCoord(newI))
						{
						    if(CheckDiag(cell,i,j,newI,newJ))
								return true;
						}
					}      
                }
            }
            return false;
        }

		private bool CheckDiag(Cell cell, int i,int j, int newI, int newJ)
		{
			// A slide into the empty diagonal cell is allowed when the side cell in the target
			// column is a hole, empty, or a free movable item, or else when the cell directly
			// below is a hole or free and movable. Example: from (2,3) to (3,4) the side cell is
			// (3,3) and the one below is (2,4).
			var targetCell = _fieldRepository.Cells[newI, newJ];
			if (targetCell.Item == null)
			{
				bool canDiag = false;
				var sideCell = _fieldRepository.Cells[newI, j];
				var belowCell = _fieldRepository.Cells[i, newJ];

				if (sideCell.IsAnyHole() || sideCell.Item == null ||
				    (sideCell.Item != null && !sideCell.IsUnderBlockers() &&
				     sideCell.Item.HasProperty(ItemProperty.Movable)))
				    {
				        canDiag = true;
				    }
				else if (belowCell.IsAnyHole())
				{
					canDiag = true;
				}
				else if(!belowCell.IsUnderBlockers() && belowCell.Item.HasProperty(ItemProperty.Movable))
				{
					canDiag = true;
				}

				if (canDiag)
				{
                    _fieldRepository.Cells[newI, newJ].Item = _fieldRepository.Cells[i, j].Item;
                    _fieldRepository.Cells[i, j].Item = null;

					MoveInfo item = new MoveInfo(_fieldRepository.Cells[newI, newJ].Item, new ItemCoords(newI, newJ));
					_itemsMoveController.AddItemToQueue(item);

					return true;
				}
			}
			return false;
		}

		private void ResetSelectedItems()
		{
			_firstSelectedItem = null;
			_secondSelectedItem = null;
		}

		private void OnSecondSwapEnded()
		{
			ResetSelectedItems();
			_hintController.StartHint(SecondsBeforeHint, false);
		}

		private bool IsSwapableItems(BaseItem firstItem, BaseItem secondItem)
		{
			// Adjacency is the only swap condition; whether a combination forms is checked after
			// the animation.
			return firstItem.Coords.IsNearby(secondItem.Coords);
		}

		private void Swap(BaseItem firstItem, BaseItem secondItem, Action callback)
		{
			SoundController.Play(SoundType.g_item_move);

			// Both moves are queued and the cells exchanged before animation starts, so the field
			// model already shows the swap while it plays.
			_itemsMoveController.AddItemToQueue(new MoveInfo(firstItem, secondItem.Coords));
			_itemsMoveController.AddItemToQueue(new MoveInfo(secondItem, firstItem.Coords));

			_fieldRepository.GetCell(firstItem.Coords).Item = secondItem;
			_fieldRepository.GetCell(secondItem.Coords).Item = firstItem;

			_firstSelectedItem = firstItem;
            _secondSelectedItem = secondItem;
			
			_itemsMoveController.StartMove(callback, MovingType.Move);
		}

		private void IncreaseAndPlayComboSound()
		{
			_destroyedCombosCount++;
			// Example: the first combo plays sound 7, the sixth plays 12, and every later one
			// stays at 12.
			int index = _destroyedCombosCount <= ComboSoundsCount
				? _destroyedCombosCount
				: ComboSoundsCount;

			index -= 1;
			SoundType soundType = (SoundType)(FirstComboSoundIndex + index);
			SoundController.Play(soundType);
		}

		private bool ShowClearFieldWindow()
		{
			List<Yeti> yetiBlockers = _fieldRepository.GetAllBlockers<Yeti>(ItemType.Yeti);
			List<Snow> snowBlockers = _fieldRepository.GetAllBlockers<Snow>(ItemType.Snow);

			// Returns false when neither Yeti nor Snow blockers exist, which makes the caller
			// lose; on a tie the Snow window opens.
			if (yetiBlockers.Count == 0 && snowBlockers.Count == 0)
				return false;

			if (yetiBlockers.Count > snowBlockers.Count)
				_windowsController.OpenWindow(WindowType.Yeti,
					new ClearFieldWindowParams(OnClearFieldWindowClosed));
			else
				_windowsController.OpenWindow(WindowType.Snow,
					new ClearFieldWindowParams(OnClearFieldWindowClosed));
			return true;
		}

		private void OnClearFieldWindowClosed(ClearFieldType clearFieldType, ClearFieldResult result)
		{
			// Clearing publishes CheckTask and ReleaseItem for each blocker of the chosen type,
			// resets the mix counter and restarts the cascade; any other result loses the level. A
			// clear type not matched leaves the list empty.
			if (result == ClearFieldResult.Clear)
			{
				List<BaseItem> blockers = new List<BaseItem>();

				switch (clearFieldType)
				{
					case ClearFieldType.Yeti:
						blockers = _fieldRepository.GetAllBlockers<BaseItem>(ItemType.Yeti);
						break;
					case ClearFieldType.Snow:
						blockers = _fieldRepository.GetAllBlockers<BaseItem>(ItemType.Snow);
						break;
				}

				foreach (BaseItem blocker in blockers)
				{
					EventPublisher.Publish(new CheckTask(blocker, false));
					EventPublisher.Publish(new ReleaseItem(blocker, 0f));
				}

				_mixingCount = 0;

				FindCombinationsOrMoveItems();
			}
			else
			{
				_taskController.LoseGame(LevelDefeatCallReason.FromLose);
			}
		}
		
		private void OnMixingWindowClosed()
		{
			// Mixing ends in OnMixingFinished, which restarts the cascade, so a mix that still
			// leaves no move returns to the mix counter.
			_mixFieldController.MixField(OnMixingFinished);
		}
	}
}
