/* Stand-in for shell32.dll's CommandLineToArgvW, which the coordinator's WindowsServicesInformation calls through
 * P/Invoke to split a service's command line; built as libshell32.so, which Mono loads for "shell32.dll". It splits
 * by Windows' rules: the program path (first argument) runs to the next quote when it starts with one, else to the
 * next blank, taking backslashes and quotes literally; in the other arguments blanks outside quotes separate, double
 * quotes group, backslashes count only before a quote (2n and a quote: n backslashes, and the quote groups; 2n+1:
 * n backslashes and a literal quote), and a quote right after a quote that closed a group is a literal quote. The
 * caller never passes an empty line. The answer is one block, the argument pointers followed by the
 * UTF-16 strings, which the caller frees with LocalFree (Kernel32.c, built into the same library). */
#include <stdint.h>
#include <stdlib.h>

static int IsBlank(uint16_t c)
{
    return c == ' ' || c == '\t';
}

static void Put(uint16_t *text, size_t *length, uint16_t c)
{
    if (text != NULL)
    {
        text[*length] = c;
    }
    (*length)++;
}

/* The arguments of line, each ended by 0, written to text and their starts to argv when these are not NULL; returns
 * their count and, in *length, the characters they take. */
static int Split(const uint16_t *line, uint16_t *text, uint16_t **argv, size_t *length)
{
    const uint16_t *s = line;
    int count = 1;
    int quotes = 0;
    size_t backslashes;

    *length = 0;
    if (argv != NULL)
    {
        argv[0] = text;
    }
    if (*s == '"')
    {
        for (s++; *s != 0 && *s != '"'; s++)
        {
            Put(text, length, *s);
        }
        if (*s == '"')
        {
            s++;
        }
    }
    else
    {
        for (; *s != 0 && !IsBlank(*s); s++)
        {
            Put(text, length, *s);
        }
    }
    for (;;)
    {
        Put(text, length, 0);
        while (IsBlank(*s))
        {
            s++;
        }
        if (*s == 0)
        {
            return count;
        }
        if (argv != NULL)
        {
            argv[count] = text + *length;
        }
        count++;
        backslashes = 0;
        while (*s != 0 && (quotes != 0 || !IsBlank(*s)))
        {
            if (*s == '\\')
            {
                Put(text, length, *s++);
                backslashes++;
                continue;
            }
            if (*s != '"')
            {
                Put(text, length, *s++);
                backslashes = 0;
                continue;
            }
            if (backslashes % 2 == 0)
            {
                *length -= backslashes / 2;
                quotes++;
            }
            else
            {
                *length -= backslashes / 2 + 1;
                Put(text, length, '"');
            }
            backslashes = 0;
            for (s++; *s == '"'; s++)
            {
                if (++quotes == 3)
                {
                    Put(text, length, '"');
                    quotes = 0;
                }
            }
            if (quotes == 2)
            {
                quotes = 0;
            }
        }
    }
}

void *CommandLineToArgvW(const uint16_t *commandLine, int *count)
{
    size_t length;
    uint16_t **argv;

    *count = Split(commandLine, NULL, NULL, &length);
    argv = malloc((size_t)(*count + 1) * sizeof(uint16_t *) + length * sizeof(uint16_t));
    if (argv != NULL)
    {
        Split(commandLine, (uint16_t *)(argv + *count + 1), argv, &length);
        argv[*count] = NULL;
    }
    return argv;
}
