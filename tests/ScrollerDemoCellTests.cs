/*
 * Builds three demo cell views by hand, wires Text and Image children into their fields, and
 * checks that SetData copies the given data into them.
 */
using System.Globalization;
using System.Threading;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScrollerDemoCellTests : World
{
    [Fact]
    public void CellViewsShowTheirData()
    {
        // The invariant culture makes the high score 1234567 format as "1,234,567"; the finally
        // block restores the thread's original culture even when an assertion fails.
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            var row = Build.Add<CellViewRow>("Row");
            row.userNameText = Build.Add<Text>("Name", row.transform);
            row.userAvatarImage = Build.Add<Image>("Avatar", row.transform);
            row.userHighScoreText = Build.Add<Text>("Score", row.transform);
            row.SetData(new RowData { userName = "Ann", userAvatarSpritePath = "Avatars/ann", userHighScore = 1234567 });
            Assert.Equal("Ann", row.userNameText.text);
            Assert.Equal("1,234,567", row.userHighScoreText.text);
            // Only the end of the sprite name is compared, against the last segment of the avatar
            // path "Avatars/ann".
            Assert.EndsWith("ann", row.userAvatarImage.sprite.name);

            var header = Build.Add<CellViewHeader>("Header");
            header.categoryText = Build.Add<Text>("Category", header.transform);
            header.SetData(new HeaderData { category = "Top players" });
            Assert.Equal("Top players", header.categoryText.text);

            var simple = Build.Add<EnhancedScrollerDemos.SuperSimpleDemo.CellView>("Simple");
            simple.someTextText = Build.Add<Text>("Text", simple.transform);
            simple.SetData(new EnhancedScrollerDemos.SuperSimpleDemo.Data { someText = "first" });
            // Calling SetData a second time on the same cell replaces the text from the first
            // call.
            simple.SetData(new EnhancedScrollerDemos.SuperSimpleDemo.Data { someText = "second" });
            Assert.Equal("second", simple.someTextText.text);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
