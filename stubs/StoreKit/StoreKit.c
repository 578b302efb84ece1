/* Stand-in for the iOS App Store plugin that IOSPayKit calls as "__Internal": prints each call,
   records purchase requests, allows payments and never reports one as paid. Returns int (C# bool = 4-byte BOOL). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char *storeLog;

static const char *s(const char *v) { return v ? v : ""; }

void _startup(void) { printf("[StoreKit] startup\n"); fflush(stdout); }
void _iniStore(void) { printf("[StoreKit] iniStore\n"); fflush(stdout); }
int _canProcessPayments(void) { printf("[StoreKit] canProcessPayments: yes\n"); fflush(stdout); return 1; }
int _isProcessPayments(void) { printf("[StoreKit] isProcessPayments: no\n"); fflush(stdout); return 0; }
int _restorePayment(void) { printf("[StoreKit] restorePayment: nothing to restore\n"); fflush(stdout); return 0; }

void _purchaseItem(const char *identifier, const char *orderSn, const char *sid, const char *verifyUrl, const char *yhmflag)
{
	const char *f = "[StoreKit] purchase %s order=%s sid=%s verify=%s yhm=%s";
	int n = snprintf(NULL, 0, f, s(identifier), s(orderSn), s(sid), s(verifyUrl), s(yhmflag));
	size_t old = storeLog ? strlen(storeLog) : 0;
	char *grown = realloc(storeLog, old + n + 2);
	if (!grown) return;
	storeLog = grown;
	if (old) storeLog[old++] = '\n';
	snprintf(storeLog + old, n + 1, f, s(identifier), s(orderSn), s(sid), s(verifyUrl), s(yhmflag));
	printf("%s\n", storeLog + old);
	fflush(stdout);
}

void _showWarningBox(const char *title, const char *text) { printf("[StoreKit] %s: %s\n", s(title), s(text)); fflush(stdout); }

/* A malloc'd copy: .NET frees a returned string itself (declare it `string`, or IntPtr and leak it). */
const char *_storeKitLog(void) { return strdup(storeLog ? storeLog : ""); }
