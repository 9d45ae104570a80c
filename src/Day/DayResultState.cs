/*
 * Computes one day's money result and plays the result view as a pausable state. The constructor
 * does all the work. It fills a view model with income, fixed expenses and the new balance, and
 * exposes that balance as AfterBalance. It then starts the view sequence and marks the state
 * finished when the sequence ends.
 */
using Fensalix.Asset;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.StateMachine;
using UniRx;
using UnityEngine;

namespace Fensalix.Day
{
	/// <summary>
	/// 結果のステートです。
	/// </summary>
	internal sealed class DayResultState : PausableStateBase
	{
		public int AfterBalance { get; private set; }

		public DayResultState(int beforeBalance, int customerPersonIndex, int etcCustomerCount, bool isWin, Transform menuParent)
		{
			var viewModel = new DayResultViewModel()
			{
				CustomerPersonIndex = customerPersonIndex,
				EtcCustomerCount = etcCustomerCount,
				BeforeBalance = beforeBalance,
			};

			var customerIncome = isWin ? 700 : 350;
			viewModel.CustomerCoffeeIncome = customerIncome;
			viewModel.EtcCustomerCoffeeIncome = customerIncome * etcCustomerCount;
			// Example: a win with 2 other customers gives 700 + 1400 = 2100 income, expenses total
			// 9200, and a balance of 10000 becomes 2900.
			var totalIncome = customerIncome + viewModel.EtcCustomerCoffeeIncome;
			viewModel.TotalIncome = totalIncome;

			var rent = 7000;
			var utility = 600;
			var material = 1600;
			viewModel.Rent = rent;
			viewModel.Utility = utility;
			viewModel.Material = material;
			var totalExpenditure = rent + utility + material;
			viewModel.TotalExpenditure = totalExpenditure;

			AfterBalance = beforeBalance + totalIncome - totalExpenditure;
			viewModel.AfterBalance = AfterBalance;

			var dayResultView = ServiceLocator.Resolve<IAssetCache>().Instantiate<IDayResultView>("Day/DayResultView", parent: menuParent);

			// The token is cancelled when Disposables is disposed, and in that case IsFinished is
			// never set.
			UniTask.Void(async token =>
			{
				await dayResultView.PlaySequence(viewModel, token);
				viewModel.Dispose();

				//待機キャンセル
				if (token.IsCancellationRequested == true) return;

				IsFinished = true;
			}, new CancellationDisposable().AddTo(Disposables).Token);
		}
	}
}
