/*
 * Told each next slide index and when a slideshow is done.
 */
namespace Norvelix
{
    public interface ISlideShowListener
    {
        void OnNextSlideShow(int curSlide);

        void OnDoneSlideShow();
    }
}
