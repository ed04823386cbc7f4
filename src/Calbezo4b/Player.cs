using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melvemex;

namespace Calbezo4b {
	/// <summary>
	/// Plays a VStory4 one block at a time: each ArticleBlock of a sheet is one step, and a sheet's
	/// end leads to its next sheet.
	/// </summary>
	public class Player {
		public enum StatusType {
			Start,		// no story loaded
			Playing,
			Finished,	// played past the last sheet
		}

		/// <summary>
		/// All that one step shows. Pictures, particles and BGM are carried over from the step
		/// before unless the block brings its own, so each step holds the whole state and Back can
		/// put it back as it was.
		/// </summary>
		private class Step {
			public int SheetNumber;
			public int BlockIndex;
			public ArticleImage[] Images = new ArticleImage[0];
			public ArticleImage Particles;
			public ArticleSound BgmMain;
			public ArticleSound BgmSub;
			public ArticleText Text;
			public ArticleCamera Camera;
			public ArticleMovie Movie;
			public ArticleSelector Selector;
			public List<ArticleChoice> Choices;	// the story's own choices behind Selector
		}

		private GameConfig _Config;
		private VStory4 _Story;
		private Step _Current = new Step();
		private List<Step> _Passed = new List<Step>();

		public Player () {
			Status = StatusType.Start;
			Choiced = new Dictionary<string, object>();
		}

		public StatusType Status {get; private set;}

		/// <summary>
		/// True on the step whose pictures differ from the step shown before it.
		/// </summary>
		public bool NeedToClean {get; private set;}

		public ArticleImage[] CurrentImages { get { return _Current.Images; } }
		public ArticleImage ParticlesImage { get { return _Current.Particles; } }
		public ArticleSound BgmMainSound { get { return _Current.BgmMain; } }
		public ArticleSound BgmSubSound { get { return _Current.BgmSub; } }
		public ArticleText CurrentText { get { return _Current.Text; } }
		public ArticleCamera CurrentCamera { get { return _Current.Camera; } }
		public ArticleMovie CurrentMovie { get { return _Current.Movie; } }
		public ArticleSelector CurrentSelector { get { return _Current.Selector; } }

		public string CurrentPointerString {
			get { return "sheet=" + _Current.SheetNumber + " block=" + _Current.BlockIndex; }
		}

		/// <summary>
		/// The texts of the steps passed plus the current one, as a new list.
		/// </summary>
		public List<string> History {
			get {
				List<string> list = new List<string>();
				foreach (Step step in _Passed) {
					if (step.Text != null) {
						list.Add(step.Text.Text);
					}
				}
				if (_Current.Text != null) {
					list.Add(_Current.Text.Text);
				}
				return list;
			}
		}

		/// <summary>
		/// The first pick of each sheet: sheet number to the 1-based choice, both as strings.
		/// </summary>
		public Dictionary<string, object> Choiced {get; private set;}

		public void SetConfig (GameConfig config) {
			_Config = config;
		}

		public void Load (VStory4 story) {
			_Story = story;
			_Passed.Clear();
			// A new dictionary, not Clear(): the last chapter's one may still be in a next-story
			// request.
			Choiced = new Dictionary<string, object>();
			_Current = new Step();
			// No sheet at all gives number 0, which is not there either: Finished.
			MoveTo(story.Sheets.Keys.DefaultIfEmpty().Min(), 0);
		}

		/// <summary>
		/// Does nothing while a selector waits; SelectChoice moves past it.
		/// </summary>
		public void Next () {
			if (Status != StatusType.Playing || _Current.Selector != null) {
				return;
			}
			_Passed.Add(_Current);
			MoveTo(_Current.SheetNumber, _Current.BlockIndex + 1);
		}

		public void SelectChoice (int index) {
			if (Status != StatusType.Playing || _Current.Selector == null) {
				return;
			}
			string id = _Current.SheetNumber.ToString();
			if (!Choiced.ContainsKey(id)) {
				Choiced.Add(id, (index + 1).ToString());
			}

			ActJump jump = _Current.Choices[index].Search<ActJump>() as ActJump;
			_Passed.Add(_Current);
			if (jump != null) {
				MoveTo(jump.Number, 0);
			} else {
				MoveTo(_Current.SheetNumber, _Current.BlockIndex + 1);
			}
		}

		/// <summary>
		/// Steps passed at a selector are gone over, so going back never stops at a choice (whose
		/// dialog StoryHandler's backward play would leave open), except when the story starts
		/// with one.
		/// </summary>
		public bool Back () {
			if (_Passed.Count == 0) {
				return false;
			}
			Step step;
			do {
				step = _Passed[_Passed.Count - 1];
				_Passed.RemoveAt(_Passed.Count - 1);
			} while (step.Selector != null && _Passed.Count > 0);

			Show(step);
			return true;
		}

		public void Destory () {
			_Story = null;
			_Passed.Clear();
			_Current = new Step();
			NeedToClean = false;
			Status = StatusType.Start;
		}

		/// <summary>
		/// Goes to the block at index in the sheet, or past the sheet's end along the next
		/// numbers; Finished when the sheet is not there.
		/// </summary>
		private void MoveTo (int number, int index) {
			while (_Story.Sheets.ContainsKey(number)) {
				Sheet sheet = _Story.Sheets[number];
				List<ArticleBlock> blocks = sheet.Units.OfType<ArticleBlock>().ToList();
				if (index < blocks.Count) {
					Show(Enter(blocks[index], number, index));
					return;
				}
				number = sheet.NextNumber;
				index = 0;
			}
			_Current = new Step();
			NeedToClean = false;
			Status = StatusType.Finished;
		}

		private void Show (Step step) {
			// A block that brings pictures makes a new array, so the same array means the same
			// pictures.
			NeedToClean = (step.Images != _Current.Images || step.Particles != _Current.Particles);
			_Current = step;
			Status = StatusType.Playing;
		}

		private Step Enter (ArticleBlock block, int number, int index) {
			Step step = new Step();
			step.SheetNumber = number;
			step.BlockIndex = index;
			step.Images = _Current.Images;
			step.Particles = _Current.Particles;
			step.BgmMain = _Current.BgmMain;
			step.BgmSub = _Current.BgmSub;

			List<ArticleImage> images = new List<ArticleImage>();
			ArticleImage particles = null;
			foreach (Unit u in block.Units) {
				if (u is ArticleImage) {
					if (u.Search<ActFix>() != null) {
						images.Add(u as ArticleImage);
					}
					if (u.Search<ActParticles>() != null && particles == null) {
						particles = u as ArticleImage;
					}
				}
				if (u is ArticleSound) {
					ArticleSound sound = u as ArticleSound;
					// An empty name stops that channel.
					if (string.IsNullOrEmpty(sound.Name)) {
						sound = null;
					}
					if ((u as ArticleSound).Sub) {
						step.BgmSub = sound;
					} else {
						step.BgmMain = sound;
					}
				}
				if (u is ArticleText && step.Text == null) {
					step.Text = new ArticleText() { Text = ReplaceViewNames((u as ArticleText).Text) };
				}
				if (u is ArticleCamera && step.Camera == null) {
					step.Camera = u as ArticleCamera;
				}
				if (u is ArticleMovie && step.Movie == null) {
					step.Movie = u as ArticleMovie;
				}
				if (u is ArticleSelector && step.Selector == null) {
					// A copy with the names put in; the story keeps its own texts.
					step.Choices = u.Units.OfType<ArticleChoice>().ToList();
					step.Selector = new ArticleSelector();
					foreach (ArticleChoice choice in step.Choices) {
						step.Selector.UnitsAdd(new ArticleChoice() { Text = ReplaceViewNames(choice.Text) });
					}
				}
			}
			if (images.Count > 0 || particles != null) {
				step.Images = images.ToArray();
				step.Particles = particles;
			}
			return step;
		}

		private string ReplaceViewNames (string input) {
			StringBuilder builder = new StringBuilder(input);
			builder.Replace("[USER_FIRST_NAME]", _Config.UserFirstName);
			builder.Replace("[USER_LAST_NAME]", _Config.UserLastName);
			return builder.ToString();
		}
	}
}
